/*
 * Broadcasts a message to every registered view model that is still alive. It holds them by weak
 * reference, so registering does not keep a view model from being collected. ViewModelBase
 * registers each instance in its constructor, and NotifyColleagues first drops the references
 * whose targets are gone.
 */
using System;
using System.Collections.Generic;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;

namespace GarneTo.Common.Patterns.Behavioral
{
    /// <summary>
    /// Passes a message to every view model that is still alive.
    /// </summary>
    public class Mediator : SingletonBase<Mediator>
    {
        private readonly List<WeakReference<ViewModelBase>> _colleagues = new List<WeakReference<ViewModelBase>>();

        private Mediator()
        {
        }

        public void Register(ViewModelBase colleague)
        {
            lock (_colleagues)
            {
                _colleagues.Add(new WeakReference<ViewModelBase>(colleague));
            }
        }

        public void NotifyColleagues(string message, object args = null)
        {
            var alive = new List<ViewModelBase>();
            lock (_colleagues)
            {
                _colleagues.RemoveAll(reference => !reference.TryGetTarget(out _));
                foreach (var reference in _colleagues)
                {
                    if (reference.TryGetTarget(out var colleague)) alive.Add(colleague);
                }
            }

            // Handlers run outside the lock, on a copied list. A handler that creates a view
            // model, and so registers one, therefore does not change the list being walked.
            foreach (var colleague in alive)
            {
                colleague.OnMediatorNotify(message, args);
            }
        }
    }
}
