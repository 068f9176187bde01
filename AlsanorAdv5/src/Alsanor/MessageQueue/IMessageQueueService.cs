/*
 * Pushes typed content into a named queue for one entity or for a list of entities, and reads a
 * Message<T> array from a queue given a timestamp; each call takes a timeout that defaults to 20.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Coroutines;

namespace Alsanor.MessageQueue
{
    public interface IMessageQueueService
    {
        IEnumerator Push<T>(string entityId, string queue, T content, int timeout = 20);
        IEnumerator Push<T>(List<string> entityIds, string queue, T content, int timeout = 20);
        IEnumerator<Message<T>[]> Read<T>(string queue, long timestamp, int timeout = 20);
    }
}
