// Stand-in for the Windows Media Center SDK (Microsoft.MediaCenter.UI): the host program is not
// rebuilt; only the types and members that the add-in calls are here.
using System;
using System.Collections;

namespace Microsoft.MediaCenter.UI
{
    public interface IModelItemOwner
    {
    }

    public class ModelItem : IModelItemOwner
    {
        public ModelItem()
        {
        }

        public ModelItem(IModelItemOwner owner)
        {
            Owner = owner;
        }

        public ModelItem(IModelItemOwner owner, string description)
        {
            Owner = owner;
            Description = description;
        }

        public IModelItemOwner Owner { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Tells the view to reread a property; no view is rendered here.
        /// </summary>
        protected void FirePropertyChanged(string property)
        {
        }
    }

    public class Command : ModelItem
    {
        public Command()
        {
        }

        public Command(IModelItemOwner owner) : base(owner)
        {
        }

        public event EventHandler Invoked;

        public void Invoke()
        {
            EventHandler handler = Invoked;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class Choice : ModelItem
    {
        private IList options;
        private int chosenIndex = -1;

        public Choice(IModelItemOwner owner, string description, IList options) : base(owner, description)
        {
            this.options = options;
            if (options.Count > 0)
                chosenIndex = 0;
        }

        public IList Options
        {
            get { return options; }
        }

        public object Chosen
        {
            get { return chosenIndex < 0 ? null : options[chosenIndex]; }
            set
            {
                ChosenIndex = options.IndexOf(value);
            }
        }

        public int ChosenIndex
        {
            get { return chosenIndex; }
            set
            {
                if (value < 0 || value >= options.Count)
                    throw new ArgumentOutOfRangeException("value");
                if (chosenIndex != value)
                {
                    chosenIndex = value;
                    EventHandler handler = ChosenChanged;
                    if (handler != null)
                        handler(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ChosenChanged;
    }

    public class ArrayListDataSet : ArrayList
    {
        public ArrayListDataSet(IModelItemOwner owner)
        {
        }
    }

    public delegate void ItemCountHandler(VirtualList list);

    public class VirtualList : ArrayList
    {
        public VirtualList(IModelItemOwner owner, ItemCountHandler countHandler)
        {
        }

        public bool EnableSlowDataRequests { get; set; }
    }

    /// <summary>
    /// Raises Tick every Interval milliseconds while Enabled.
    /// </summary>
    public class Timer
    {
        private readonly System.Threading.Timer timer;
        private int interval = 1000;
        private bool enabled;

        public Timer()
        {
            // The callback runs on a thread-pool thread, so Tick is raised off the thread that set
            // Enabled, while the SDK's timer raises Tick on the application's UI thread.
            timer = new System.Threading.Timer(delegate(object state)
            {
                EventHandler handler = Tick;
                if (enabled && handler != null)
                    handler(this, EventArgs.Empty);
            });
        }

        public int Interval
        {
            get { return interval; }
            set
            {
                interval = value;
                Enabled = enabled;
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                timer.Change(value ? interval : System.Threading.Timeout.Infinite, value ? interval : System.Threading.Timeout.Infinite);
            }
        }

        public event EventHandler Tick;
    }

    public class EditableText : ModelItem
    {
        public string Value { get; set; }
    }
}
