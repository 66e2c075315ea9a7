/*
 * Checks how IncomeMessageProcessor routes incoming packets to the callbacks registered on it,
 * ticking EngineHost frames by hand so that queued packets get dispatched. Each test starts from a
 * reset engine and a fresh processor on a new GameObject.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class RoutingTests
    {
        static IncomeMessageProcessor NewProcessor()
        {
            EngineHost.Reset();
            return new GameObject("IncomeMessageProcessor").AddComponent<IncomeMessageProcessor>();
        }

        static MessagePacket Packet(string code, int type, int senderid, string data)
        {
            var response = new ResponseObject { status = true, data = data };
            // Wraps the data in a successful ResponseObject serialized to JSON as the packet's
            // content.
            return new MessagePacket { Code = code, Type = type, senderid = senderid, Content = JsonConvert.SerializeObject(response) };
        }

        static void Frames(int count)
        {
            // Each tick advances the engine by 0.02 seconds; pushed packets are handled only
            // during these ticks.
            for (int i = 0; i < count; i++) EngineHost.Tick(0.02f);
        }

        [Fact]
        public void PriorityPushesGoAheadOfNormalOnes()
        {
            var processor = NewProcessor();
            var owner = new GameObject("owner");
            var seen = new List<string>();
            processor.RegisterPush(MessagePacket.BuildCommand("xdg", 2), false, owner, r => seen.Add("normal " + r.data));
            processor.RegisterPush(MessagePacket.BuildCommand("sys", 3), true, owner, r => seen.Add("priority " + r.data));

            // The normal push is queued first, yet the priority one is handled first; the
            // upper-case code XDG still reaches the xdg listener.
            processor.PushMessage(Packet("XDG", 2, 0, "a"));
            processor.PushMessage(Packet("sys", 3, 0, "b"));
            Frames(5);

            Assert.Equal(new[] { "priority b", "normal a" }, seen);
        }

        [Fact]
        public void ReplyGoesToTheListenerOfItsSenderId()
        {
            var processor = NewProcessor();
            var owner = new GameObject("owner");
            string first = null, second = null;
            processor.RegisterDataListener(11, owner, r => first = r.data);
            processor.RegisterDataListener(22, owner, r => second = r.data);

            // Replies are matched by senderid, so the packet for id 33, which has no listener,
            // reaches neither callback.
            processor.PushMessage(Packet("lgi", 0, 22, "reply"));
            processor.PushMessage(Packet("lgi", 0, 33, "nobody"));
            Frames(3);

            Assert.Null(first);
            Assert.Equal("reply", second);
        }

        [Fact]
        public void DestroyedListenersArePrunedOnTheNextPush()
        {
            var processor = NewProcessor();
            var gone = new GameObject("gone");
            var kept = new GameObject("kept");
            int goneCalls = 0, keptCalls = 0;
            string command = MessagePacket.BuildCommand("not", 0);
            processor.RegisterPush(command, false, gone, r => goneCalls++);
            processor.RegisterPush(command, false, kept, r => keptCalls++);
            // One frame runs after Destroy so the object is gone before the push; the push then
            // calls only the live owner's callback and drops the destroyed one from the list.
            Object.Destroy(gone);
            Frames(1);

            processor.PushMessage(Packet("NOT", 0, 0, "x"));
            Frames(3);

            Assert.Equal(0, goneCalls);
            Assert.Equal(1, keptCalls);
            Assert.Single(processor.PushPacketDataListeners[command]);
        }
    }
}
