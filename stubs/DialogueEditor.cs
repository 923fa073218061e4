// A small working replacement for the Dialogue Editor asset (namespace DialogueEditor), which can't
// be had here: linear conversations of speech lines, shown as Debug.Log lines.
using System.Collections.Generic;
using UnityEngine;

namespace DialogueEditor
{
    /// <summary>A conversation's speech lines, in order, as the scene sets them.</summary>
    public class NPCConversation : MonoBehaviour
    {
        public List<Line> lines = new List<Line>();

        [System.Serializable]
        public class Line
        {
            public string speaker, text;
        }
    }

    /// <summary>Runs one conversation at a time; sits on the scene's dialogue object.</summary>
    public class ConversationManager : MonoBehaviour
    {
        public static ConversationManager Instance { get; private set; }

        public AudioSource AudioPlayer;
        public bool IsConversationActive => conversation != null;

        private NPCConversation conversation;
        private int line;
        private int lastPressFrame = -1;

        private void Awake()
        {
            Instance = this;
            AudioPlayer = GetComponent<AudioSource>();
        }

        /// <summary>Shows the first line; with no conversation, or an empty one, nothing starts.</summary>
        public void StartConversation(NPCConversation conversation)
        {
            if (conversation == null || conversation.lines.Count == 0) return;
            this.conversation = conversation;
            line = 0;
            ShowLine();
        }

        /// <summary>The next line, or the end after the last; one press a frame counts.</summary>
        public void PressSelectedOption()
        {
            if (conversation == null || lastPressFrame == Time.frameCount) return;
            lastPressFrame = Time.frameCount;
            if (++line < conversation.lines.Count) ShowLine();
            else EndConversation();
        }

        public void EndConversation() => conversation = null;

        private void ShowLine() =>
            Debug.Log(conversation.lines[line].speaker + ": " + conversation.lines[line].text);
    }
}
