/*
 * Logs through Unity's Debug and keeps the latest 20 messages in a queue, which getLogQueue
 * returns by reference.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ログ出力。直近のログはLogViewerで表示するために残しておく
/// </summary>
public static class EV_Debug
{
    //残しておくログの行数
    private const int LOG_QUEUE_MAX = 20;

    private static Queue<string> logQueue = new Queue<string>();

    public static void Log(string message)
    {
        Debug.Log(message);
        AddQueue(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
        AddQueue(message);
    }

    public static Queue<string> getLogQueue()
    {
        return logQueue;
    }

    private static void AddQueue(string message)
    {
        logQueue.Enqueue(message);
        // Trims from the front after each add: with 21 messages the oldest is dropped and 20
        // remain.
        while (logQueue.Count > LOG_QUEUE_MAX)
        {
            logQueue.Dequeue();
        }
    }
}
