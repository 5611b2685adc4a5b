// Stand-in for Microsoft.Xna.Framework.GamerServices.Guide (the Xbox guide: trial state, message
// boxes and the marketplace). There is no guide here: message boxes are written to the console
// and answered at once with their focus button, and the marketplace never opens.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system guide: whether the game runs as a trial, message boxes and the marketplace.
    /// </summary>
    public static class Guide
    {
        private static bool s_IsTrialMode = true;

        /// <summary>
        /// True while the game is unpaid. Nothing can buy the game here, so this stays true;
        /// only test code sets it (the setter is internal).
        /// </summary>
        public static bool IsTrialMode
        {
            get { return s_IsTrialMode; }
            internal set { s_IsTrialMode = value; }
        }

        /// <summary>
        /// True while the guide covers the game. Message boxes close at once, so never.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Shows a message box: writes the title, text and buttons to the console and completes
        /// at once, choosing the focus button. The callback is called before this returns.
        /// </summary>
        /// <param name="player">The player the box is shown to.</param>
        /// <param name="title">Title of the box.</param>
        /// <param name="text">Text of the box.</param>
        /// <param name="buttons">Button labels, one to three.</param>
        /// <param name="focusButton">Index of the button chosen.</param>
        /// <param name="icon">Icon of the box.</param>
        /// <param name="callback">Called when the box closes, may be null.</param>
        /// <param name="state">Returned in the result's AsyncState.</param>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon,
            AsyncCallback callback, object state)
        {
            List<string> labels = new List<string>(buttons);
            Console.WriteLine("Guide message box for player " + player + " (" + icon + "): " + title);
            Console.WriteLine(text);
            Console.WriteLine("Buttons: [" + string.Join("] [", labels) + "], chosen: " + labels[focusButton]);
            Console.Out.Flush();

            MessageBoxResult result = new MessageBoxResult(state, focusButton);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        /// <summary>
        /// Ends a message box begun by BeginShowMessageBox.
        /// </summary>
        /// <returns>The index of the button chosen.</returns>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((MessageBoxResult)result).Button;
        }

        /// <summary>
        /// Would open the marketplace for the player to buy the game. There is no marketplace:
        /// this writes that it would open, and nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: the marketplace would open now for player " + player + "; nothing is bought.");
            Console.Out.Flush();
        }

        /// <summary>
        /// A message box that has already closed.
        /// </summary>
        private sealed class MessageBoxResult : IAsyncResult
        {
            private readonly object m_State;
            private readonly int? m_Button;
            private ManualResetEvent m_WaitHandle;

            public MessageBoxResult(object state, int? button)
            {
                m_State = state;
                m_Button = button;
            }

            public int? Button
            {
                get { return m_Button; }
            }

            public object AsyncState
            {
                get { return m_State; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    if (m_WaitHandle == null)
                    {
                        m_WaitHandle = new ManualResetEvent(true);
                    }
                    return m_WaitHandle;
                }
            }

            public bool CompletedSynchronously
            {
                get { return true; }
            }

            public bool IsCompleted
            {
                get { return true; }
            }
        }
    }
}
