/*
 * Mail record with id, type, title, message, attached items, status, a long time, mail_type,
 * point, num, money and an active flag.
 */
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.TML
{
    public class Mail
    {
        public string id { get; set; }

        public int type { get; set; }

        public string title { get; set; }

        public string message { get; set; }

        /// <summary>
        /// Gift here resolves through the imported namespace or an enclosing one, not to the Gift
        /// declared in the SPN namespace, which is not imported.
        /// </summary>
        public List<Gift> items { get; set; }

        public int status { get; set; }

        public long time { get; set; }

        public int mail_type { get; set; }

        public int point { get; set; }

        public int num { get; set; }

        public int money { get; set; }

        public bool isActive { get; set; }
    }
}
