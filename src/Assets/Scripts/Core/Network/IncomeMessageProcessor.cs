/*
 * Dispatches incoming network packets to registered callbacks from Unity's update loop.
 * PushMessage upper-cases the packet's command and puts the packet on a priority queue when
 * priority push listeners exist for that command; otherwise it goes on the normal queue.
 * FixedUpdate services the priority queue first and starts one coroutine per packet. Normal
 * packets with sender id 0 go to push listeners keyed by command, and the rest go to the single
 * response listener for their sender id. RegisterDataListener and RegisterPush fill the shared
 * listener dictionaries that dispatch reads.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Core.Network
{
    public class IncomeMessageProcessor : Singleton<IncomeMessageProcessor>
    {
        private bool isEnable;
        /// <summary>
        /// A packet lands here when no priority listener matched its command at the moment
        /// PushMessage ran, so priority listeners registered later do not reroute it.
        /// </summary>
        Queue<MessagePacket> queue = new Queue<MessagePacket>();
        readonly Queue<MessagePacket> queuePriority = new Queue<MessagePacket>();
        /// <summary>
        /// One listener per sender id, which stays registered after a response is delivered until
        /// RemoveListenerSender removes it or a new registration replaces it.
        /// </summary>
        public Dictionary<int, DataListener> ResponsePacketDataListeners = new Dictionary<int, DataListener>();
        /// <summary>
        /// Keys are upper-case because both registration and dispatch upper-case the command, so
        /// command matching ignores letter case.
        /// </summary>
        public Dictionary<string, List<DataListener>> PushPacketDataListeners = new Dictionary<string, List<DataListener>>();
        public Dictionary<string, List<DataListener>> PushPriorityPacketDataListeners = new Dictionary<string, List<DataListener>>();

        private void Start()
        {
            StartProcess();
        }

        public void StartProcess()
        {
            isEnable = true;
        }

        /****************************************** GENERAL FUNCTION HERE ************************************************/
        private void FixedUpdate()
        {
            try
            {
                // When both queues hold packets, only the priority queue is serviced this tick,
                // and normal packets wait for a tick where it is empty.
                if (queuePriority.Count > 0)
                {
                    for (var i = 0; i < queuePriority.Count; i++)
                    {
                        MessagePacket packet = queuePriority.Dequeue();

                        // StartCoroutine runs the method only up to its first yield here, so the
                        // dispatch work runs on a later frame, outside this try block, and its
                        // exceptions are not logged by this catch.
                        if (packet != null)
                            StartCoroutine(ProcessPriorityPushMessage(packet));
                    }
                }
                else if (queue.Count > 0)
                {
                    for (var i = 0; i < queue.Count; i++)
                    {
                        MessagePacket packet = queue.Dequeue();
                        if (packet != null)
                            StartCoroutine(ProcessMessage(packet));
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogManager.LogError($"[Error] - {ex.Message}, track; {ex.StackTrace}");
            }
        }

        IEnumerator ProcessMessage(MessagePacket packet)
        {
            // Defers dispatch by one frame, so callbacks never run inside the FixedUpdate loop
            // that dequeued the packet.
            yield return null;

            // Sender id 0 marks an unsolicited push, and any other id is matched to a request
            // listener. Packets routed to the priority queue never reach this check and are always
            // handled as pushes.
            if (packet.senderid == 0)
            {
                ProcessPushMessage(packet);
            }
            else
            {
                ProcessResponseMessage(packet);
            }
        }

        void ProcessResponseMessage(MessagePacket packet)
        {
            if (ResponsePacketDataListeners.ContainsKey(packet.senderid))
            {
                DataListener dataHandler = ResponsePacketDataListeners[packet.senderid];
                // The packet is parsed only when a listener exists, so packets for unknown sender
                // ids are dropped without deserializing.
                ResponseObject response = ConvertMessage(packet);

                // Send result of request packet to data handler
                if (dataHandler.Obj != null)
                {
                    // When Obj is null, the response is dropped and the entry stays in the
                    // dictionary.
                    dataHandler.ActionCallback(response);
                }
            }
        }
        public void RemoveListenerSender(int senderId)
        {
            ResponsePacketDataListeners.Remove(senderId);
        }

        void ProcessPushMessage(MessagePacket packet)
        {
            string command = packet.Command.ToUpper();
            if (PushPacketDataListeners.ContainsKey(command))
            {
                List<DataListener> listeners = PushPacketDataListeners[command];
                for (var i = 0; i < listeners.Count; ++i)
                {
                    DataListener dataHandler = listeners[i];
                    // The packet is deserialized again for each listener, so every callback gets
                    // its own ResponseObject.
                    ResponseObject response = ConvertMessage(packet);

                    if (dataHandler.Obj != null)
                    {
                        dataHandler.ActionCallback(response);
                    }
                    else
                    {
                        // Listeners whose Obj is null are pruned during dispatch, and i-- keeps
                        // the index on the slot the next listener shifts into. Example: for [A, B]
                        // with A's Obj null, A is removed at i=0, i becomes -1, the loop
                        // increments i to 0, and B is called.
                        listeners.Remove(dataHandler);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ProcessPushMessage against the priority dictionary, with the same one-frame
        /// deferral and pruning of listeners whose Obj is null.
        /// </summary>
        IEnumerator ProcessPriorityPushMessage(MessagePacket packet)
        {
            yield return null;

            string command = packet.Command.ToUpper();
            if (PushPriorityPacketDataListeners.ContainsKey(command))
            {
                List<DataListener> listeners = PushPriorityPacketDataListeners[command];
                for (var i = 0; i < listeners.Count; ++i)
                {
                    DataListener dataHandler = listeners[i];
                    ResponseObject response = ConvertMessage(packet);

                    if (dataHandler.Obj != null)
                    {
                        dataHandler.ActionCallback(response);
                    }
                    else
                    {
                        listeners.Remove(dataHandler);
                        i--;
                    }
                }
            }
        }

        ResponseObject ConvertMessage(MessagePacket packet)
        {
            // Malformed JSON throws inside the calling coroutine, which ends dispatch of that
            // packet to any remaining listeners.
            ResponseObject response = JsonConvert.DeserializeObject<ResponseObject>(packet.Content);
            return response;
        }

        public void StopProcess()
        {
        }

        /// <summary>
        /// Push message with command in packet to Message queue to process
        /// </summary>
        /// <param name="packet"></param>
        public void PushMessage(MessagePacket packet)
        {
            string command = packet.Command.ToUpper();
            // A command counts as priority only if a listener with isPriority true was registered
            // for it before this packet arrived.
            if (PushPriorityPacketDataListeners.ContainsKey(command))
            {
                queuePriority.Enqueue(packet);
            }
            else
            {
                queue.Enqueue(packet);
            }
        }

        /// <summary>
        /// Register a data listener gameObject to receive the response via a callback function
        /// </summary>
        /// <param name="senderId"></param>
        /// <param name="gameObject"></param>
        /// <param name="actionCallback"></param>
        public void RegisterDataListener(int senderId, GameObject gameObject, UnityAction<ResponseObject> actionCallback)
        {
            RegisterDataListener(senderId, new DataListener { Obj = gameObject, ActionCallback = actionCallback });
        }

        public void RegisterDataListener(int senderId, DataListener listener)
        {
            // Registering the same sender id again replaces the previous listener rather than
            // adding a second one.
            if (ResponsePacketDataListeners.ContainsKey(senderId))
            {
                ResponsePacketDataListeners[senderId] = listener;
            }
            else
            {
                ResponsePacketDataListeners.Add(senderId, listener);
            }
        }

        /// <summary>
        /// Register a push packet listener gameObject to receive the response via a callback function
        /// </summary>
        /// <param name="command"></param>
        /// <param name="isPriority"></param>
        /// <param name="gameObject"></param>
        /// <param name="actionCallback"></param>
        public void RegisterPush(string command, bool isPriority, GameObject gameObject, UnityAction<ResponseObject> actionCallback)
        {
            RegisterPush(command, isPriority, new DataListener { Obj = gameObject, ActionCallback = actionCallback });
        }

        public void RegisterPush(string command, bool isPriority, DataListener listener)
        {
            Dictionary<string, List<DataListener>> dictionary = new Dictionary<string, List<DataListener>>();
            if (isPriority)
            {
                dictionary = PushPriorityPacketDataListeners;
            }
            else
            {
                dictionary = PushPacketDataListeners;
            }

            string newCommand = command.ToUpper();
            if (dictionary.ContainsKey(newCommand))
            {
                List<DataListener> listeners;
                listeners = dictionary[newCommand];
                // There is no duplicate check, so a listener registered twice for a command
                // receives each push twice.
                listeners.Add(listener);
            }
            else
            {
                List<DataListener> listeners = new List<DataListener>();
                listeners.Add(listener);
                dictionary.Add(newCommand, listeners);
            }
        }
    }
}
