/*
 * Queues outgoing requests and sends at most one per FixedUpdate. Each dequeued request becomes a
 * MessagePacket whose header takes Code, Type and SenderId and whose content is the request's
 * JSON. It is packed, logged unless its code is ignored, and handed to NetworkClient.
 */
namespace Assets.Scripts.Core.Network
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Assets.Scripts.XocDia.Controllers;

    using Boomlagoon.JSON;

    using global::Core;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    using UnityEngine;

    public class OutgoingMessageProcessor : Singleton<OutgoingMessageProcessor>
    {
        bool isEnable;
        Queue<RequestBase> queue = new Queue<RequestBase>();

        private void Start()
        {
            this.StartProcess();
        }

        public void StartProcess()
        {
            this.isEnable = true;
        }

        /// <summary>
        /// One request is taken per fixed step, so a burst is spread over several steps; null
        /// entries are dropped.
        /// </summary>
        void FixedUpdate()
        {
            try
            {
                if (this.queue.Count > 0)
                {
                    var request = this.queue.Dequeue();
                    if (request != null)
                    {
                        this.StartCoroutine(this.ProcessRequest(request));
                    }
                }
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        IEnumerator ProcessRequest(RequestBase request)
        {
            // Waits a frame, so packing and sending happen after this FixedUpdate.
            yield return null;
            MessagePacket packet = new MessagePacket();
            packet.Code = request.Code;
            packet.Type = request.Type;
            packet.senderid = request.SenderId;
            // Code, Type and SenderId are marked JsonIgnore, so the content holds only the
            // subclass's own fields.
            packet.Content = JsonConvert.SerializeObject(request);
            byte[] sendData = packet.Pack();

            // The ignore list is compared with the upper-cased code, so it must hold upper-case
            // codes.
            if (!LogManager.ListCodeIgnoreLog.Contains(packet.Code.ToUpper()))
            {
                LogManager.LogNetwork(DateTime.Now.ToString("hh:mm:ss") + " - [SEND] - " + packet.ToString());
            }            

            NetworkClient.SendData(sendData);
        }

        public void StopProcess()
        {
        }

        internal void PushMessage(RequestBase request)
        {
            this.queue.Enqueue(request);
        }
    }
}
