// Stand-in for the outside package MonitoredUndo (not served here): the undo/redo members this code calls, working.
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace MonitoredUndo
{
    /// <summary>An object whose changes are recorded on the undo root it names.</summary>
    public interface ISupportsUndo
    {
        object GetUndoRoot();
    }

    /// <summary>One recorded change: it can be undone and redone.</summary>
    public abstract class Change
    {
        protected Change(object target, string propertyName)
        {
            Target = target;
            PropertyName = propertyName;
        }

        public object Target { get; }
        public string PropertyName { get; }

        public abstract void Undo();
        public abstract void Redo();
    }

    /// <summary>A property set from one value to another; undo sets the old value back through reflection.</summary>
    public class PropertyChange : Change
    {
        public PropertyChange(object target, string propertyName, object oldValue, object newValue)
            : base(target, propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }

        public override void Undo() => SetValue(OldValue);
        public override void Redo() => SetValue(NewValue);

        private void SetValue(object value)
        {
            var property = Target.GetType().GetProperty(PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new InvalidOperationException($"Property '{PropertyName}' not found on {Target.GetType().Name}.");
            property.SetValue(Target, value);
        }
    }

    /// <summary>A change of a list's content; undo applies the inverse list operation.</summary>
    public class CollectionChange : Change
    {
        private readonly IList _collection;
        private readonly NotifyCollectionChangedEventArgs _args;

        public CollectionChange(object target, string propertyName, IList collection, NotifyCollectionChangedEventArgs args)
            : base(target, propertyName)
        {
            _collection = collection;
            _args = args;
        }

        public override void Undo()
        {
            switch (_args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in _args.NewItems) _collection.Remove(item);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    Insert(_args.OldStartingIndex, _args.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < _args.OldItems.Count; i++) _collection[_args.NewStartingIndex + i] = _args.OldItems[i];
                    break;
                case NotifyCollectionChangedAction.Move:
                    Move(_args.NewStartingIndex, _args.OldStartingIndex);
                    break;
            }
        }

        public override void Redo()
        {
            switch (_args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    Insert(_args.NewStartingIndex, _args.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in _args.OldItems) _collection.Remove(item);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < _args.NewItems.Count; i++) _collection[_args.OldStartingIndex + i] = _args.NewItems[i];
                    break;
                case NotifyCollectionChangedAction.Move:
                    Move(_args.OldStartingIndex, _args.NewStartingIndex);
                    break;
            }
        }

        private void Insert(int index, IList items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (index < 0 || index + i > _collection.Count) _collection.Add(items[i]);
                else _collection.Insert(index + i, items[i]);
            }
        }

        private void Move(int from, int to)
        {
            var item = _collection[from];
            _collection.RemoveAt(from);
            _collection.Insert(to, item);
        }
    }

    /// <summary>The changes undone or redone together, with their description.</summary>
    public class ChangeSet
    {
        public ChangeSet(string description, IEnumerable<Change> changes)
        {
            Description = description;
            Changes = changes.ToList();
        }

        public string Description { get; }
        public IEnumerable<Change> Changes { get; }

        internal void Undo()
        {
            foreach (var change in Changes.Reverse()) change.Undo();
        }

        internal void Redo()
        {
            foreach (var change in Changes) change.Redo();
        }
    }

    /// <summary>The undo and redo stacks of one root.</summary>
    public class UndoRoot
    {
        private readonly Stack<ChangeSet> _undoStack = new Stack<ChangeSet>();
        private readonly Stack<ChangeSet> _redoStack = new Stack<ChangeSet>();
        public IEnumerable<ChangeSet> UndoStack => _undoStack;
        public IEnumerable<ChangeSet> RedoStack => _redoStack;
        public bool CanUndo => _undoStack.Count > 0;
        public bool CanRedo => _redoStack.Count > 0;
        /// <summary>No caller opens a batch of changes, so a root is never in one.</summary>
        public bool IsInBatch => false;
        public bool IsUndoingOrRedoing { get; private set; }

        public event EventHandler UndoStackChanged;
        public event EventHandler RedoStackChanged;

        /// <summary>Records a change; changes made while undoing or redoing are not recorded.</summary>
        public void AddChange(Change change, string description)
        {
            if (IsUndoingOrRedoing)
                return;
            Push(new ChangeSet(description, new[] { change }));
        }

        private void Push(ChangeSet changeSet)
        {
            _undoStack.Push(changeSet);
            UndoStackChanged?.Invoke(this, EventArgs.Empty);
            if (_redoStack.Count > 0)
            {
                _redoStack.Clear();
                RedoStackChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            var changeSet = _undoStack.Pop();
            Run(changeSet.Undo);
            _redoStack.Push(changeSet);
            UndoStackChanged?.Invoke(this, EventArgs.Empty);
            RedoStackChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            var changeSet = _redoStack.Pop();
            Run(changeSet.Redo);
            _undoStack.Push(changeSet);
            UndoStackChanged?.Invoke(this, EventArgs.Empty);
            RedoStackChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Run(Action action)
        {
            IsUndoingOrRedoing = true;
            try
            {
                action();
            }
            finally
            {
                IsUndoingOrRedoing = false;
            }
        }

        public void Clear()
        {
            _undoStack.Clear();
            _redoStack.Clear();
            UndoStackChanged?.Invoke(this, EventArgs.Empty);
            RedoStackChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The undo roots, one per root object (compared with Equals).</summary>
    public class UndoService
    {
        private readonly Dictionary<object, UndoRoot> _roots = new Dictionary<object, UndoRoot>();

        public static UndoService Current { get; } = new UndoService();

        public UndoRoot this[object root]
        {
            get
            {
                if (root is null)
                    throw new ArgumentNullException(nameof(root));
                lock (_roots)
                {
                    if (!_roots.TryGetValue(root, out var undoRoot))
                        _roots[root] = undoRoot = new UndoRoot();
                    return undoRoot;
                }
            }
        }
    }

    /// <summary>Turns property and collection changes of an ISupportsUndo object into undo entries on its root.</summary>
    public class DefaultChangeFactory
    {
        public static DefaultChangeFactory Current { get; set; } = new DefaultChangeFactory();

        public virtual void OnChanging(object instance, string propertyName, object oldValue, object newValue, string descriptionOfChange)
        {
            if (instance is not ISupportsUndo supportsUndo || supportsUndo.GetUndoRoot() is not object root)
                return;
            UndoService.Current[root].AddChange(new PropertyChange(instance, propertyName, oldValue, newValue), descriptionOfChange);
        }

        public virtual void OnCollectionChanged(object instance, string propertyName, object collection, NotifyCollectionChangedEventArgs e, string descriptionOfChange)
        {
            if (instance is not ISupportsUndo supportsUndo || supportsUndo.GetUndoRoot() is not object root || collection is not IList list)
                return;
            if (e.Action == NotifyCollectionChangedAction.Reset)
                return;
            UndoService.Current[root].AddChange(new CollectionChange(instance, propertyName, list, e), descriptionOfChange);
        }
    }
}
