// Stand-in for the network library's base types (ExitGames.Client.Photon): Hashtable, EventData, SendOptions.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>Key/value table used for custom properties; reading a missing key gives null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => key != null && TryGetValue(key, out object value) ? value : null;
            set => base[key] = value;
        }

        public override string ToString() => global::Photon.Realtime.Extensions.ToStringFull(this);
    }

    /// <summary>An event as a client receives it: code, content and the actor that raised it.</summary>
    public class EventData
    {
        public byte Code { get; set; }
        public object CustomData { get; set; }
        public int Sender { get; set; }
    }

    /// <summary>How an operation travels: reliable or not.</summary>
    public struct SendOptions
    {
        public static readonly SendOptions SendUnreliable = new SendOptions { Reliability = false };

        public bool Reliability;
    }
}
