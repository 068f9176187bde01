/*
 * Identifies a joined channel by value: two identifiers are equal only when both the topic and the
 * join reference match under ordinal string comparison.
 */
using System;

namespace Alsanor.PubSub.Core
{
    /// <summary>
    /// A joined channel: its topic with the reference it joined under.
    /// </summary>
    public struct ChannelIdentifier : IEquatable<ChannelIdentifier>
    {
        public readonly string Topic;
        public readonly string JoinReference;

        public ChannelIdentifier(string topic, string joinReference)
        {
            Topic = topic;
            JoinReference = joinReference;
        }

        public bool Equals(ChannelIdentifier other)
        {
            return Topic == other.Topic && JoinReference == other.JoinReference;
        }

        public override bool Equals(object obj)
        {
            return obj is ChannelIdentifier && Equals((ChannelIdentifier)obj);
        }

        public override int GetHashCode()
        {
            // Null fields hash like empty strings, so a default instance, whose fields are both
            // null, still hashes without throwing.
            return ((Topic ?? string.Empty).GetHashCode() * 397) ^ (JoinReference ?? string.Empty).GetHashCode();
        }
    }
}
