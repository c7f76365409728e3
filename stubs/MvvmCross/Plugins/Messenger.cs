// Stand-in for MvvmCross's Messenger plug-in (Cirrious.MvvmCross.Plugins.Messenger): typed publish and subscribe.
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }

    public enum MvxReference
    {
        Weak,
        Strong
    }

    /// <summary>
    /// Keeps the delivery action alive: a weak subscription lasts as long as its token is referenced.
    /// </summary>
    public sealed class MvxSubscriptionToken
    {
        internal MvxSubscriptionToken(Guid id, Delegate deliveryAction)
        {
            Id = id;
            DeliveryAction = deliveryAction;
        }

        public Guid Id { get; private set; }
        internal Delegate DeliveryAction { get; private set; }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionId) where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private class Subscription
        {
            public Guid Id;
            public Delegate Strong;
            public WeakReference<Delegate> Weak;

            public Delegate Action
            {
                get
                {
                    Delegate action;
                    return Strong ?? (Weak.TryGetTarget(out action) ? action : null);
                }
            }
        }

        private readonly Dictionary<Type, List<Subscription>> _subscriptions = new Dictionary<Type, List<Subscription>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            // The tag argument is ignored in this stub, while MvvmCross keeps it on the
            // subscription for its tag-based subscription queries.
            var subscription = new Subscription { Id = Guid.NewGuid() };
            if (reference == MvxReference.Strong)
            {
                subscription.Strong = deliveryAction;
            }
            else
            {
                subscription.Weak = new WeakReference<Delegate>(deliveryAction);
            }
            lock (_subscriptions)
            {
                List<Subscription> list;
                if (!_subscriptions.TryGetValue(typeof(TMessage), out list))
                {
                    _subscriptions[typeof(TMessage)] = list = new List<Subscription>();
                }
                list.Add(subscription);
            }
            return new MvxSubscriptionToken(subscription.Id, deliveryAction);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionId) where TMessage : MvxMessage
        {
            lock (_subscriptions)
            {
                List<Subscription> list;
                if (_subscriptions.TryGetValue(typeof(TMessage), out list))
                {
                    list.RemoveAll(s => s.Id == subscriptionId.Id);
                }
            }
        }

        /// <summary>
        /// Delivers on the publishing thread to every live subscriber of the message's type; dead
        /// weak subscriptions are dropped.
        /// </summary>
        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<Action<TMessage>> actions;
            lock (_subscriptions)
            {
                List<Subscription> list;
                if (!_subscriptions.TryGetValue(message.GetType(), out list))
                {
                    return;
                }
                list.RemoveAll(s => s.Action == null);
                actions = list.Select(s => s.Action).OfType<Action<TMessage>>().ToList();
            }
            foreach (var action in actions)
            {
                action(message);
            }
        }
    }

    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            if (!Mvx.CanResolve<IMvxMessenger>())
            {
                Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            }
        }
    }
}
