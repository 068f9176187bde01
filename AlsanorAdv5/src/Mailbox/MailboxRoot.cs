/*
 * Scene root that exposes the mailbox canvases, list views, letter view, blur settings and memory
 * box background for MailboxController to drive. It declares MailboxUIRoot as its sub scene and
 * SettingsRoot as a popup source.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Settings;
using UnityEngine;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxRoot : PopupSceneRoot<MailboxRoot, MailboxController>
    {
        public Canvas InputCanvas;
        public TouchInteractionReceiver TouchInteractionReceiver;

        /// <summary>
        /// The inbox and the memory box share the MailboxListView type and differ only by instance.
        /// </summary>
        public MailboxListView MailboxInbox;
        public MailboxListView MailboxMemoryBox;
        public MailboxLetterView MailboxLetter;

        public BlurCameraSnapshotSettings BlurSettings;

        public CanvasGroup MemoryBoxBackground;

        public override Type[] GetSubScenes()
        {
            return new[] { typeof(MailboxUIRoot) };
        }

        public override Type[] GetPopupSources()
        {
            return new[] { typeof(SettingsRoot) };
        }
    }
}
