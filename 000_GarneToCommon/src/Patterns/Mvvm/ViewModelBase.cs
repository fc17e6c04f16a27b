using GarneTo.Common.Patterns.Behavioral;

namespace GarneTo.Common.Patterns.Mvvm
{
    /// <summary>
    /// A view model that hears the messages other view models send through the <see cref="Mediator"/>.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
        protected ViewModelBase()
        {
            Mediator.Register(this);
        }

        protected Mediator Mediator
        {
            get { return Mediator.Instance; }
        }

        public virtual void OnMediatorNotify(string message, object args)
        {
        }
    }
}
