/*
 * Wraps a Lua table as a character that registers with an animation event; Call runs a named Lua
 * function with the table as its argument, and does nothing if the table is null.
 */
using LuaInterface;

namespace LuaFramework
{
    class BaseCharacter : ICharacter
    {
        public LuaTable luat;

        public BaseCharacter(LuaTable luat)
        {
            this.luat = luat;
        }

        public void SetAnimationEvent(AnimationEvent anim_event)
        {
            anim_event.AddCharacter(this);
        }

        public void Call(string functionName)
        {
            if (luat != null)
            {
                luat.Call<LuaTable>(functionName, luat);
            }
        }
    }

}
