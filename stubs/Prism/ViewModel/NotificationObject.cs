// Stands in for Prism 4's NotificationObject.
namespace Microsoft.Practices.Prism.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises the change of the named property; with no name, of the calling property.</summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Raises the change of the property the expression reads, e.g. () => this.Name.</summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            this.RaisePropertyChanged(ExtractPropertyName(propertyExpression));
        }

        /// <summary>The same job under the name part of the program calls.</summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.RaisePropertyChanged(propertyName);
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            this.RaisePropertyChanged(ExtractPropertyName(propertyExpression));
        }

        private static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException(nameof(propertyExpression));
            var member = propertyExpression.Body as MemberExpression;
            var property = member?.Member as PropertyInfo;
            if (property == null)
                throw new ArgumentException("The expression must read a property.", nameof(propertyExpression));
            return property.Name;
        }
    }
}
