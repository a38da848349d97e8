/*
 * Passes non-null messages to Harmony's FileLog.Log, but only while the static ErrorLogging flag
 * is true.
 */
using System;
using HarmonyLib;


namespace SmallTalk
{
    public static class LetsLog
    {

        public static void WriteToLog(String messageToLog)
        {

            if (messageToLog != null && ErrorLogging)
            {
                FileLog.Log(messageToLog);
            }
        }

        static bool ErrorLogging = true;
    }
}
