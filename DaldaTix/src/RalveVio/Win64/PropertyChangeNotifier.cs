using System;
using System.Windows;
using System.Windows.Data;

namespace RalveVio.Win64
{
    /// <summary>
    /// Watches one dependency property of an object (also an attached one, such as the docking
    /// manager's Header) through a one-way binding and raises ValueChanged whenever it changes.
    /// The source is held weakly, so the watcher does not keep a closed window alive.
    /// </summary>
    internal sealed class PropertyChangeNotifier : DependencyObject
    {
        private readonly WeakReference _propertySource;

        public PropertyChangeNotifier(DependencyObject propertySource, DependencyProperty property)
        {
            _propertySource = new WeakReference(propertySource);
            Binding binding = new Binding();
            binding.Path = new PropertyPath(property);
            binding.Mode = BindingMode.OneWay;
            binding.Source = propertySource;
            BindingOperations.SetBinding(this, ValueProperty, binding);
        }

        /// <summary>
        /// The watched object, or null once it has been collected.
        /// </summary>
        public DependencyObject PropertySource
        {
            get { return _propertySource.Target as DependencyObject; }
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(PropertyChangeNotifier), new FrameworkPropertyMetadata(null, OnPropertyChanged));

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyChangeNotifier notifier = (PropertyChangeNotifier)d;
            if (notifier.ValueChanged != null)
                notifier.ValueChanged(notifier, EventArgs.Empty);
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// The current value of the watched property.
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
        }
    }
}
