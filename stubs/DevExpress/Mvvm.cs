// Stand-in for DevExpress.Mvvm (BindableBase, ViewModelBase, DelegateCommand, DateTimeRange, services), written from the project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetValue<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
            => SetValue(ref storage, value, (Action)null, propertyName);

        protected bool SetValue<T>(ref T storage, T value, Expression<Func<T>> expression)
            => SetValue(ref storage, value, (Action)null, GetPropertyName(expression));

        protected bool SetValue<T>(ref T storage, T value, Action changedCallback, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            changedCallback?.Invoke();
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
            => SetValue(ref storage, value, (Action)null, propertyName);

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected void RaisePropertyChanged<T>(Expression<Func<T>> expression)
            => RaisePropertyChanged(GetPropertyName(expression));

        protected void RaisePropertiesChanged(params string[] propertyNames)
        {
            if (propertyNames == null || propertyNames.Length == 0)
                RaisePropertyChanged(string.Empty);
            else
                foreach (var name in propertyNames)
                    RaisePropertyChanged(name);
        }

        protected static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }

    public interface ISupportParentViewModel
    {
        object ParentViewModel { get; set; }
    }

    /// <summary>Also exposes each method marked [Command] to bindings as a command property named after it ("Save" gives "SaveCommand"); a method "CanSave" is its CanExecute.</summary>
    public abstract class ViewModelBase : BindableBase, ISupportParentViewModel, ICustomTypeDescriptor
    {
        private object _parentViewModel;
        private readonly Dictionary<string, ICommand> _commands = new Dictionary<string, ICommand>();

        AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        string ICustomTypeDescriptor.GetClassName() => TypeDescriptor.GetClassName(this, true);
        string ICustomTypeDescriptor.GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        TypeConverter ICustomTypeDescriptor.GetConverter() => TypeDescriptor.GetConverter(this, true);
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => TypeDescriptor.GetEvents(this, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() => ((ICustomTypeDescriptor)this).GetProperties(null);

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            var properties = new List<PropertyDescriptor>(TypeDescriptor.GetProperties(this, attributes, true).Cast<PropertyDescriptor>());
            foreach (var method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                string name = method.Name.EndsWith("Command") ? method.Name : method.Name + "Command";
                if (method.IsDefined(typeof(DataAnnotations.CommandAttribute), true) && properties.All(x => x.Name != name))
                    properties.Add(new CommandPropertyDescriptor(name, method));
            }
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        private sealed class CommandPropertyDescriptor : PropertyDescriptor
        {
            private readonly MethodInfo _method;

            public CommandPropertyDescriptor(string name, MethodInfo method) : base(name, null) => _method = method;

            public override Type ComponentType => _method.DeclaringType;
            public override bool IsReadOnly => true;
            public override Type PropertyType => typeof(ICommand);
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) => false;

            public override object GetValue(object component)
            {
                var viewModel = (ViewModelBase)component;
                if (!viewModel._commands.TryGetValue(Name, out ICommand command))
                {
                    var canExecute = _method.DeclaringType.GetMethod("Can" + _method.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    command = viewModel._commands[Name] = new MethodCommand(viewModel, _method, canExecute);
                }
                return command;
            }
        }

        private sealed class MethodCommand : ICommand
        {
            private readonly object _target;
            private readonly MethodInfo _execute;
            private readonly MethodInfo _canExecute;

            public MethodCommand(object target, MethodInfo execute, MethodInfo canExecute)
            {
                _target = target;
                _execute = execute;
                _canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged
            {
                add => CommandManager.RequerySuggested += value;
                remove => CommandManager.RequerySuggested -= value;
            }

            public bool CanExecute(object parameter) => _canExecute == null || (bool)_canExecute.Invoke(_target, Arguments(_canExecute, parameter));

            public void Execute(object parameter) => _execute.Invoke(_target, Arguments(_execute, parameter));

            private static object[] Arguments(MethodInfo method, object parameter) => method.GetParameters().Length == 0 ? null : new[] { parameter };
        }

        protected object ParentViewModel => _parentViewModel;

        object ISupportParentViewModel.ParentViewModel
        {
            get => _parentViewModel;
            set => SetValue(ref _parentViewModel, value, nameof(ParentViewModel));
        }

        public static bool IsInDesignMode
        {
            get
            {
                try { return DesignModeOfWpf(); }
                catch (Exception) { return false; }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool DesignModeOfWpf()
            => (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
    }

    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        private EventHandler _canExecuteChanged;

        public DelegateCommand(Action execute) : this(execute, null) { }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { _canExecuteChanged += value; CommandManager.RequerySuggested += value; }
            remove { _canExecuteChanged -= value; CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }

        public void RaiseCanExecuteChanged() => _canExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        private EventHandler _canExecuteChanged;

        public DelegateCommand(Action<T> execute) : this(execute, null) { }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { _canExecuteChanged += value; CommandManager.RequerySuggested += value; }
            remove { _canExecuteChanged -= value; CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }

        public void RaiseCanExecuteChanged() => _canExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => CanExecute(Convert(parameter));

        void ICommand.Execute(object parameter) => Execute(Convert(parameter));

        private static T Convert(object parameter)
        {
            if (parameter == null)
                return default(T);
            if (parameter is T value)
                return value;
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(parameter);
        }
    }

    public struct DateTimeRange : IEquatable<DateTimeRange>
    {
        public DateTimeRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTimeRange(DateTime start, TimeSpan duration) : this(start, start + duration) { }

        public DateTime Start { get; }
        public DateTime End { get; }
        public TimeSpan Duration => End - Start;
        public bool IsValid => Start <= End;

        public static DateTimeRange Today => new DateTimeRange(DateTime.Today, TimeSpan.FromDays(1));

        public bool Contains(DateTime value, bool includeEnd)
            => value >= Start && (value < End || includeEnd && value == End);

        public bool Equals(DateTimeRange other) => Start == other.Start && End == other.End;
        public override bool Equals(object obj) => obj is DateTimeRange other && Equals(other);
        public override int GetHashCode() => Start.GetHashCode() ^ End.GetHashCode();
        public static bool operator ==(DateTimeRange a, DateTimeRange b) => a.Equals(b);
        public static bool operator !=(DateTimeRange a, DateTimeRange b) => !a.Equals(b);
        public override string ToString() => $"{Start} - {End}";
    }

    public enum MessageButton { OK, OKCancel, YesNoCancel, YesNo }

    public interface IMessageBoxService
    {
        MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);
    }

    public interface ISaveFileDialogService
    {
        string Filter { get; set; }
        string DefaultFileName { get; set; }
        bool ShowDialog();
        string GetFullFileName();
    }

    public interface IFolderBrowserDialogService
    {
        bool ShowDialog();
        string ResultPath { get; }
    }

    public interface IFileInfo
    {
        string GetFullName();
    }
}

namespace DevExpress.Mvvm.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }
}

namespace DevExpress.Mvvm.Native
{
    using System;
    using System.Collections.Generic;

    public static class LinqExtensions
    {
        public static T MaxBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) => Pick(source, keySelector, 1);

        public static T MinBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) => Pick(source, keySelector, -1);

        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    return index;
                index++;
            }
            return -1;
        }

        private static T Pick<T, TKey>(IEnumerable<T> source, Func<T, TKey> keySelector, int sign)
        {
            var comparer = Comparer<TKey>.Default;
            T best = default(T);
            TKey bestKey = default(TKey);
            bool any = false;
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (!any || sign * comparer.Compare(key, bestKey) > 0)
                {
                    best = item;
                    bestKey = key;
                    any = true;
                }
            }
            return best;
        }
    }
}

namespace DevExpress.Data.Extensions
{
    using System;
    using System.Collections.Generic;

    public static class ListExt
    {
        public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    return index;
                index++;
            }
            return -1;
        }
    }
}
