// Stand-in for the Xbox LIVE gamer types of Microsoft.Xna.Framework.GamerServices (Gamer,
// SignedInGamer, GamerPrivileges, SignedInGamerCollection). There is no sign-in here:
// nobody is ever signed in, so every pad's gamer is null.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A player's profile.
    /// </summary>
    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection s_SignedInGamers = new SignedInGamerCollection();
        private readonly string m_Gamertag;

        internal Gamer(string gamertag)
        {
            m_Gamertag = gamertag;
        }

        /// <summary>
        /// The gamers signed in on this machine (none here).
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return s_SignedInGamers; }
        }

        /// <summary>
        /// The player's name.
        /// </summary>
        public string Gamertag
        {
            get { return m_Gamertag; }
        }
    }

    /// <summary>
    /// A gamer signed in on one pad.
    /// </summary>
    public sealed class SignedInGamer : Gamer
    {
        private readonly GamerPrivileges m_Privileges;

        internal SignedInGamer(string gamertag, GamerPrivileges privileges)
            : base(gamertag)
        {
            m_Privileges = privileges;
        }

        /// <summary>
        /// What the gamer's account allows.
        /// </summary>
        public GamerPrivileges Privileges
        {
            get { return m_Privileges; }
        }
    }

    /// <summary>
    /// What a gamer's account allows.
    /// </summary>
    public sealed class GamerPrivileges
    {
        private readonly bool m_AllowPurchaseContent;

        internal GamerPrivileges(bool allowPurchaseContent)
        {
            m_AllowPurchaseContent = allowPurchaseContent;
        }

        /// <summary>
        /// True if the account may buy content from the marketplace.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return m_AllowPurchaseContent; }
        }
    }

    /// <summary>
    /// The gamers signed in, looked up by pad.
    /// </summary>
    public sealed class SignedInGamerCollection
    {
        internal SignedInGamerCollection()
        {
        }

        /// <summary>
        /// The gamer signed in on the pad: nobody signs in here, so always null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }
}
