using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework {
    public interface ICharacter {
        void Call(string functionName);
    }

    /// <summary>
    /// On every character prefab: an animation event names a function, which is passed to each
    /// registered character and so to its Lua table.
    /// </summary>
    public class AnimationEvent : MonoBehaviour {
        private List<ICharacter> characters = new List<ICharacter>();

        public void AddCharacter(ICharacter character) {
            if (!characters.Contains(character)) {
                characters.Add(character);
            }
        }

        public void OnAnimationEvent(string functionName) {
            foreach (ICharacter character in characters.ToArray()) {
                character.Call(functionName);
            }
        }
    }
}
