/*
 * Drives DragBehaviour with C# pointer events and checks what reaches Lua: each item's Lua table
 * appends StartDrag, AcceptDrag and EndDrag calls to the global Calls list. During the drag the
 * clone's name, position and layer are checked, then its removal after the drop and the order of
 * calls. Last come a closed item and an item on the Forward layer.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZWorld.Example;

namespace ZWorld.Tests
{
    /// <summary>Drag and drop between items, reported to Lua.</summary>
    public class DragTests
    {
        /// <summary>
        /// Builds a RectTransform item on the named layer, under parent at pos and open for
        /// dragging, bound to the Lua table held by the global named in table.
        /// </summary>
        static DragBehaviour Item(string name, GameObject parent, string layer, Vector3 pos, string table)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.layer = LayerMask.NameToLayer(layer);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = pos;
            var drag = go.AddComponent<DragBehaviour>();
            drag.isOpen = 1;
            drag.luat = World.Do<LuaInterface.LuaTable>("return " + table);
            return drag;
        }

        [Fact]
        public void DraggingAnItemOntoAnotherReportsToBothTables()
        {
            Scene scene = World.Boot();
            World.Lua.DoString(@"Calls = {}
                local function item(name)
                  local t = { name = name }
                  function t.StartDrag(self) Calls[#Calls + 1] = 'start:' .. self.name end
                  function t.AcceptDrag(self, other) Calls[#Calls + 1] = 'accept:' .. self.name .. '<' .. other.name end
                  function t.EndDrag(self) Calls[#Calls + 1] = 'end:' .. self.name end
                  return t
                end
                A, B, C = item('a'), item('b'), item('c')");
            DragBehaviour a = Item("a", scene.Forward, "UI", new Vector3(-300, 0, 0), "A");
            Item("b", scene.Forward, "UI", new Vector3(200, 100, 0), "B");
            Item("c", scene.Forward, "UI", new Vector3(-200, -200, 0), "C");

            // Each OnDrag reports StartDrag, so two moves give two start:a entries; the first one
            // adds the clone as the last child of Forward.
            a.OnDrag(new PointerEventData(new Vector2(667, 375)));
            a.OnDrag(new PointerEventData(new Vector2(700, 400)));
            var clone = (RectTransform)scene.Forward.transform.GetChild(scene.Forward.transform.childCount - 1);
            Assert.Equal("a(Clone)", clone.name);
            // The expected value is the pointer's offset from (667, 375), which is 33 and 25,
            // moved by -50 and +50, with z 10.
            Assert.Equal(new Vector3(33 - 50, 25 + 50, 10), clone.anchoredPosition3D);
            Assert.Equal("UI", LayerMask.LayerToName(clone.gameObject.layer));

            // Releasing 200 right and 100 up from (667, 375) matches b's local position, so b
            // accepts a; no end:a follows that accept.
            a.OnEndDrag(new PointerEventData(new Vector2(667 + 200, 375 + 100)));
            // One frame lets the clone's destruction take effect before it is compared with null.
            StandIn.Frame();
            Assert.True(clone == null);
            a.OnDrag(new PointerEventData(new Vector2(667, 375)));
            // A drop at (10, 10) lands on no item, so a reports end:a instead.
            a.OnEndDrag(new PointerEventData(new Vector2(10, 10)));
            Assert.Equal("start:a start:a accept:b<a start:a end:a", World.Do<string>("return table.concat(Calls, ' ')"));

            var closed = Item("d", scene.Forward, "UI", Vector3.zero, "C");
            // With isOpen 0 the drag reports nothing, and Calls stays at five entries.
            closed.isOpen = 0;
            closed.OnDrag(new PointerEventData(Vector2.zero));
            Assert.Equal(5, World.Do<int>("return #Calls"));

            GameObject battleItems = new GameObject("fight");
            battleItems.transform.SetParent(World.Mgr<BattleManager>().ForwardParent);
            DragBehaviour f = Item("f", scene.Forward, "Forward", Vector3.zero, "A");
            f.OnDrag(new PointerEventData(new Vector2(667, 375)));
            // Even with an object under the BattleManager's ForwardParent, the clone of an item on
            // the Forward layer goes under scene.Forward.
            Assert.Same(scene.Forward.transform, scene.Forward.transform.Find("f(Clone)").parent);
        }
    }
}
