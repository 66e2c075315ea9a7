/*
 * Holds the expected captcha text. validate returns true only when the input is non-null,
 * non-empty and matches it exactly, with case counting.
 */
using System;
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
    public class Captcha {
        public Captcha() {

        }
        public string captcha {
            get;
            set;
        }

        public bool validate(string s) {
            if (!string.IsNullOrEmpty(s) && s.Equals(captcha)) {
                return true;
            }
            return false;
        }
    }
}
