using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// Framework facade: keeps the managers by name and the commands by notification name.
    /// StartUp creates the managers' object once and starts the resource flow through GameManager.
    /// </summary>
    public class AppFacade {
        private static AppFacade instance;
        public static bool isStarted;

        private GameObject managerObject;
        private Dictionary<string, object> managers = new Dictionary<string, object>();
        private Dictionary<string, Type> commands = new Dictionary<string, Type>();

        public static AppFacade Instance {
            get {
                if (instance == null) {
                    instance = new AppFacade();
                }
                return instance;
            }
        }

        public void StartUp() {
            if (isStarted) return;
            isStarted = true;
            RegisterCommand(NotiConst.DISPATCH_MESSAGE, typeof(SocketCommand));

            managerObject = new GameObject("GameManager");
            if (Main.Instance != null) {
                managerObject.transform.SetParent(Main.Instance.transform);
            }
            AddManager<LuaManager>();
            AddManager<PanelManager>();
            AddManager<SoundManager>();
            AddManager<TweenManager>();
            AddManager<EffectManager>();
            AddManager<ResourceManager>();
            AddManager<BattleManager>();
            AddManager<UIEventManager>();
            AddManager<SDKManager>();
            AddManager<SingletonObjectManager>();
            AddManager<TranslateManager>();
            AddManager<NetworkManager>();
            AddManager<GameManager>();
        }

        private T AddManager<T>() where T : Component {
            T mgr = managerObject.AddComponent<T>();
            AddManager(typeof(T).Name, mgr);
            return mgr;
        }

        public void AddManager(string typeName, object obj) {
            managers[typeName] = obj;
        }

        public T GetManager<T>(string typeName) where T : class {
            object obj;
            if (!managers.TryGetValue(typeName, out obj)) return null;
            return obj as T;
        }

        public void RegisterCommand(string name, Type commandType) {
            commands[name] = commandType;
        }

        /// <summary>
        /// Runs a new instance of the command registered for the name with the body.
        /// </summary>
        public void SendMessageCommand(string name, object body) {
            Type commandType;
            if (!commands.TryGetValue(name, out commandType)) return;
            ControllerCommand command = (ControllerCommand)Activator.CreateInstance(commandType);
            command.Execute(new Message(name, body));
        }

        /// <summary>
        /// Forgets the managers, commands and the started flag (a new scene).
        /// </summary>
        public static void Reset() {
            instance = null;
            isStarted = false;
        }
    }
}
