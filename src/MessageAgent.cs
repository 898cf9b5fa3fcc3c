/*
 * Keeps a client-side cache of inbox messages keyed by id, plus two server-reported counters and
 * an unread count kept locally. The static constructor registers handlers for three result keys.
 * "messages" results are merged into the dictionary and raise onMessagesChanged, while the two
 * count keys just overwrite their counters. RequestMessages empties the cache before asking for
 * the list, while RequestMoreMessages adds to it. The mark and remove methods change the local
 * state right after submitting their requests, so readers of these fields see the change without
 * waiting for a reply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class MessageAgent
{
    private static Dictionary<int, Message> messages = new Dictionary<int, Message>();

    public static Action onMessagesChanged;
    public static Action onMessagesReadAll;
    public static Dictionary<int, Message> Messages { get { return messages; } }

    public static int newMessagesCounter;
    public static int messagesCount;
    public static int localUnreadCount = 0;

    static MessageAgent() {
        WebAgent.HandleWebResults("newMessagesCount", NewMessagesCountHandler);
        WebAgent.HandleWebResults("messagesCount", MessagesCountHandler);
        WebAgent.HandleWebResults("messages", MessageHandler);
    }

    /// <summary>
    /// The empty body exists so that calling it runs the static constructor, which registers the
    /// three handlers.
    /// </summary>
    public static void Initialize() {}

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException when the id is not cached.
    /// </summary>
    public static Message GetMessageById(int id) {
        return messages[id];
    }

    private static void MessageHandler(object json, ref bool interrupt) {
        // The unread count is rebuilt from this batch only. After RequestMoreMessages it reflects
        // just the latest page, not every cached message.
        localUnreadCount = 0;
        foreach (Hashtable obj in (ArrayList)json) {
            Message message;
            Reflect.FromJson(out message, obj);
            // created_at is milliseconds since the Unix epoch, e.g. 86400000 is 1970-01-02 UTC; it is shown in
            // local time.
            message.createdAt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(message.created_at).ToLocalTime();
            message.attachments = (ArrayList)obj["attachments"];
            // Assigning by id replaces a cached message with the same id instead of throwing on
            // duplicates.
            messages[message.id] = message;

            if(message.read_flag == false)
                localUnreadCount++;
        }

        if(onMessagesChanged != null) {
            onMessagesChanged();
        }
    }

    private static void NewMessagesCountHandler(object json, ref bool interrupt) {
        // JSON numbers arrive as double, so they are unboxed as double and then truncated to int,
        // e.g. 4.0 becomes 4.
        newMessagesCounter = (int)(double)json;
    }

    private static void MessagesCountHandler(object json, ref bool interrupt) {
        messagesCount = (int)(double)json;
    }

    public static void RequestMessages(Hashtable postData) {
        // Clearing first means the cache holds only what the coming response delivers.
        messages.Clear();
        newMessagesCounter = 0;

        new WebRequest("message/list", postData).Submit(false);
    }

    /// <summary>
    /// Leaves the cache and counters alone, so the response is merged with messages already held.
    /// </summary>
    public static void RequestMoreMessages(Hashtable postData) {
        new WebRequest("message/list", postData).Submit(true);
    }

    public static void MarkRead(Message message) {
        message.read_flag = true;
        // The local counter drops immediately, before the server has answered.
        localUnreadCount--;

        Hashtable post = new Hashtable();
        post["messageId"] = message.id;

        new WebRequest("message/markRead", post).Submit(true);
    }

    /// <summary>
    /// Marks every cached message read locally, resets the new-message and unread counters and raises
    /// onMessagesReadAll rather than onMessagesChanged.
    /// </summary>
    public static void MarkAllRead() {
        // Only messages already in the cache are flagged; the server request covers the rest.
        foreach (Message message in messages.Values) {
            message.read_flag = true;
        }

        Hashtable post = new Hashtable();
        new WebRequest("message/markAllRead", post).Submit(true);
        newMessagesCounter = 0;
        localUnreadCount = 0;

        if(onMessagesReadAll != null) {
            onMessagesReadAll();
        }
    }

    public static void RemoveMessage(Message message) {
        Hashtable post = new Hashtable();
        post["messageId"] = message.id;

        new WebRequest("message/removeOne", post).Submit(true);

        // The message leaves the cache as soon as the request is submitted, not when the reply
        // comes.
        messages.Remove(message.id);
        messagesCount--;
        if(!message.read_flag) {
            localUnreadCount--;
        }

        // Listeners hear about single removals only once the count reaches zero or below, e.g.
        // removing the last of 1 message.
        if(messagesCount <= 0 && onMessagesChanged != null) {
            onMessagesChanged();
        }
    }

    public static void RemoveAllMessages() {
        Hashtable post = new Hashtable();

        new WebRequest("message/removeAll", post).Submit(true);

        messages.Clear();
        messagesCount = 0;

        if(onMessagesChanged != null) {
            onMessagesChanged();
        }
    }
}
