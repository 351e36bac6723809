namespace LuaFramework {
    /// <summary>
    /// A notification handed to a command: its name and its payload.
    /// </summary>
    public interface IMessage {
        string Name { get; }
        object Body { get; }
    }

    public class Message : IMessage {
        public string Name { get; private set; }
        public object Body { get; private set; }

        public Message(string name, object body) {
            Name = name;
            Body = body;
        }
    }

    /// <summary>
    /// Base of the commands that AppFacade runs for a registered notification name.
    /// </summary>
    public class ControllerCommand {
        public virtual void Execute(IMessage message) {
        }
    }
}
