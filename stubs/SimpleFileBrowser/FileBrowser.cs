// Stand-in for the third-party SimpleFileBrowser asset, with the project's own additions (cloud lists, modes).
using System.Collections.Generic;
using UnityEngine;

namespace SimpleFileBrowser
{
    /// <summary>
    /// The file dialog. Show...Dialog leaves one pending dialog with its callbacks; the user's answer
    /// (here a test or the Player, through answer/cancel) runs one of them and closes it.
    /// </summary>
    public class FileBrowser : MonoBehaviour
    {
        public enum PickMode { Files = 0 }

        // The picked path, whether it exists, whether the delete button was used, whether it is
        // read-only, and its cloud id (-1 when it has none).
        public delegate void OnSuccess(string path, bool exist, bool delete, bool ro, int id);
        public delegate void OnCancel();

        /// <summary>A dialog waiting for its answer.</summary>
        public class Dialog
        {
            public bool save;
            public OnSuccess onsuccess;
            public OnCancel oncancel;
            public bool allowmultiselection;
            public string initialpath, title, selecttext, canceltext, deletetext;
            public PickMode mode;
            public bool showallfiles;
            public string[] filters;
        }

        public static PickMode Mode;
        public static string lang;
        public static bool indialog;
        public static Dialog pending;

        static bool showallfiles;
        static string[] filters = new string[0];

        // Back to a closed browser with no filters.
        public static void reset()
        {
            pending = null;
            indialog = false;
            Mode = PickMode.Files;
            showallfiles = false;
            filters = new string[0];
        }

        public static void SetFilters(bool showAllFilesFilter, string[] filters)
        {
            showallfiles = showAllFilesFilter;
            FileBrowser.filters = filters ?? new string[0];
        }

        public static bool ShowLoadDialog(OnSuccess onSuccess, OnCancel onCancel, bool allowMultiSelection, string initialPath, string title, string loadButtonText, string cancelButtonText, string deleteButtonText = null)
        {
            return show(false, onSuccess, onCancel, allowMultiSelection, initialPath, title, loadButtonText, cancelButtonText, deleteButtonText);
        }

        public static bool ShowSaveDialog(OnSuccess onSuccess, OnCancel onCancel, bool allowMultiSelection, string initialPath, string title, string saveButtonText, string cancelButtonText, string deleteButtonText = null)
        {
            return show(true, onSuccess, onCancel, allowMultiSelection, initialPath, title, saveButtonText, cancelButtonText, deleteButtonText);
        }

        // Only one dialog at a time: a second one is refused while the first waits.
        static bool show(bool save, OnSuccess onSuccess, OnCancel onCancel, bool multi, string initialPath, string title, string select, string cancel, string delete)
        {
            if (indialog)
                return false;
            pending = new Dialog
            {
                save = save, onsuccess = onSuccess, oncancel = onCancel, allowmultiselection = multi,
                initialpath = initialPath, title = title, selecttext = select, canceltext = cancel, deletetext = delete,
                mode = Mode, showallfiles = showallfiles, filters = filters,
            };
            indialog = true;
            return true;
        }

        // Stand-in: answers the pending dialog with path, as the user's pick would. A name in the
        // cloud lists exists and gets its listed id; any other path exists when the file does.
        public static void answer(string path, bool delete = false, bool ro = false)
        {
            Dialog d = pending;
            if (d == null)
                return;
            pending = null;
            indialog = false;
            bool exist;
            int id = -1;
            int i = FileBrowserHelpers.cloudfiles != null ? FileBrowserHelpers.cloudfiles.IndexOf(path) : -1;
            if (i >= 0)
            {
                exist = true;
                if (FileBrowserHelpers.cloudfilesid != null && i < FileBrowserHelpers.cloudfilesid.Count)
                    int.TryParse(FileBrowserHelpers.cloudfilesid[i], out id);
            }
            else
                exist = System.IO.File.Exists(path);
            if (d.onsuccess != null)
                d.onsuccess(path, exist, delete, ro, id);
        }

        // Stand-in: cancels the pending dialog, as its cancel button would.
        public static void cancel()
        {
            Dialog d = pending;
            if (d == null)
                return;
            pending = null;
            indialog = false;
            if (d.oncancel != null)
                d.oncancel();
        }
    }

    /// <summary>The browser's file access; the project added the cloud lists that the dialog shows in place of a folder.</summary>
    public static class FileBrowserHelpers
    {
        // The project's other name for the pick modes.
        public static class ModeEnum
        {
            public const FileBrowser.PickMode File = FileBrowser.PickMode.Files;
        }

        public static FileBrowser.PickMode Mode;

        // Index-aligned: name, date, id, owner and icon of each cloud entry.
        public static List<string> cloudfiles, cloudfilesdates, cloudfilesid, cloudfilesowner, cloudfilesicon;
        public static string fbhuserid;
    }
}
