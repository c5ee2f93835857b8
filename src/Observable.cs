/*
 * Implements property-change notification for view models: derived classes call
 * RaisePropertyChanged with either a property name or a lambda such as () => Model, whose property
 * name is pulled from the expression tree and passed to the string overload that fires the event.
 */
using System;
using System.Reflection;

namespace TorriNia
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;

    public class Observable : INotifyPropertyChanged
    {
        //variable declarations
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string property)
        {   //get event variables
            // The event is copied to a local before the null check, so a handler removed between
            // the check and the call cannot cause a null invocation.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {   //polymorfism for property changed
                propertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        protected void RaisePropertyChanged(Expression<Func<object>> expression)
        {   //lamda expression
            var lambda = expression as LambdaExpression;
            MemberExpression memberExpression;
            // Value-type properties are boxed for Func<object>, so the body arrives wrapped in a
            // Convert UnaryExpression whose operand holds the member access.
            if (lambda.Body is UnaryExpression)
            {   //check unary expression
                var unaryExpression = lambda.Body as UnaryExpression;
                memberExpression = unaryExpression.Operand as MemberExpression;
            }
            else
            {
                memberExpression = lambda.Body as MemberExpression;
            }

            // Lambdas whose body is not a property access, such as fields or method calls, fall
            // through silently and raise no event.
            if (memberExpression != null)
            {   //functionality of property
                var property = memberExpression.Member as PropertyInfo;
                if (property != null)
                {   //raise property changed event functionality
                    RaisePropertyChanged(property.Name);
                }
            }
        }
    }
}
