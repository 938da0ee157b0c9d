/*
 * Wraps each Balloon call as a message path plus its arguments. Send puts the customer ID in front
 * and passes them all to MessageManager.HttpSend with DES. Each path's query names must list the
 * customer ID first and then the arguments in order, because JoinQuery pairs names with values by
 * position.
 */
using System;

namespace M.Http
{
    /// <summary>
    /// The Balloon game's server calls for the logged-in customer, DES both ways.
    /// </summary>
    public class BalloonHttpManager
    {
        public static void GetAward(Action<HttpRespondData> ok, Action<HttpRespondData> err, string score)
        {
            Send(MsgUrl.MSG_BalloonAward, ok, err, score);
        }

        public static void UpdatePlayerRank(Action<HttpRespondData> ok, Action<HttpRespondData> err, int score)
        {
            Send(MsgUrl.MSG_BalloonUpdateRank, ok, err, score);
        }

        public static void GetPlayerRank(Action<HttpRespondData> ok, Action<HttpRespondData> err)
        {
            Send(MsgUrl.MSG_BalloonPlayerRank, ok, err);
        }

        public static void GetRankList(Action<HttpRespondData> ok, Action<HttpRespondData> err, int start, int count)
        {
            Send(MsgUrl.MSG_BalloonRankList, ok, err, start, count);
        }

        /// <summary>
        /// Example: GetRankList with start 0 and count 10 gives the fields customID, 0, 10, which
        /// fill the path's first three names.
        /// </summary>
        private static void Send(string path, Action<HttpRespondData> ok, Action<HttpRespondData> err, params object[] values)
        {
            object[] fields = new object[values.Length + 1];
            fields[0] = Singleton<GlobalDataManager>.Instance.global_user_info.customID;
            values.CopyTo(fields, 1);
            SingletonBehaviour<MessageManager>.Instance.HttpSend(path, ok, err, EncryType.DES, fields);
        }
    }
}
