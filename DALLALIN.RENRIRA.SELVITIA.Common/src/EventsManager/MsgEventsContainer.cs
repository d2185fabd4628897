/*
 * Routes messages to listeners by a message type string, keeping one MsgEventProvider per type.
 * AddListener creates the provider the first time a type is seen and hands it a MsgReceiver
 * wrapping the handler, its receiver object and the once flag. Run looks the provider up by the
 * args' EventType and awaits its dispatch. Types never registered through AddListener are skipped
 * quietly by RemoveListener and Run, and give null from GetAllProvider.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static DALLALIN.RENRIRA.SELVITIA.Common.EventsManager.MsgEventProvider;

namespace DALLALIN.RENRIRA.SELVITIA.Common.EventsManager
{
    public class MsgEventsContainer
    {
        private Dictionary<string, MsgEventProvider> eventsList;
        public MsgEventsContainer()
        {
            eventsList = new Dictionary<string, MsgEventProvider>();
        }

        public void AddListener(string msgType, MsgEventProvider.AsyncEventHandler<MsgEventArgs> func, object _receiver, bool isOnce)
        {
            if (!eventsList.ContainsKey(msgType))
            {
                MsgEventProvider msgEventProvider = new MsgEventProvider(msgType);
                eventsList.Add(msgType, msgEventProvider);
            }
            var msgEvents = eventsList[msgType];

            MsgReceiver _receiverobj = new MsgReceiver();
            _receiverobj.IsOnce = isOnce;
            _receiverobj.ReceiverObj = _receiver;
            _receiverobj.appEventHandler = func;
            msgEvents.AddListener(_receiverobj);
        }

        public void RemoveListener(string msgType, MsgEventProvider.AsyncEventHandler<MsgEventArgs> func, object _receiver)
        {
            if (!eventsList.ContainsKey(msgType))
            {
                return;
            }
            var msgEvents = eventsList[msgType];
            // Builds a new receiver with the same handler and receiver object as a probe; which
            // registered entry it removes is decided by the provider.
            MsgReceiver _receiverobj = new MsgReceiver();
            _receiverobj.IsOnce = true;
            _receiverobj.ReceiverObj = _receiver;
            _receiverobj.appEventHandler = func;
            msgEvents.RemoveListener(_receiverobj);
        }

        public async Task Run(object sender, MsgEventArgs args)
        {
            string msgType = args.EventType;
            if (!eventsList.ContainsKey(msgType))
            {
                return;
            }
            await eventsList[msgType].Run(sender, args);
        }

        public MsgEventProvider GetAllProvider(string msgType)
        {
            if (!eventsList.ContainsKey(msgType))
                return null;
            return eventsList[msgType];
        }





    }
}
