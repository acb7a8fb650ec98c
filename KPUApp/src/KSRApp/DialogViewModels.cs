/*
 * Holds the view models behind the program's small dialogs: an about box reporting the running
 * assembly's version, a help text, a hex dump of a file, and a titled text. HelpViewModel and
 * BinaryViewerViewModel close through DialogResult, which their OkCmd sets to true and which
 * raises a property change for the bound dialog. The about box and text models have no result of
 * their own.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using KSRApp.Helpers;
using MvvmDialogs;

namespace KSRApp.ViewModels
{
    public class AboutBoxViewModel : ViewModelBase
    {
        public string Title => "About KPU";
        public string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }

    public class HelpViewModel : ViewModelBase, IModalDialogViewModel
    {
        private readonly IDialogService _dialogService;
        private bool? _dialogResult;

        public HelpViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public string Text =>
            "Pick a task, a protocol, an equipment type and the values on the Files, Comms, Tags and Platform groups, " +
            "then Execute runs EKMS.exe (beside this program) with them and lists its output. Open and Save keep the form as a .cmd file.";

        public bool? DialogResult
        {
            get { return _dialogResult; }
            private set { _dialogResult = value; RaisePropertyChanged(nameof(DialogResult)); }
        }

        /// <summary>
        /// A new command is built each time this property is read, and its action only sets
        /// DialogResult to true.
        /// </summary>
        public RelayCommand OkCmd => new RelayCommand(arg => DialogResult = true);
    }

    // A file's bytes as hex, sixteen a line with their offset.
    public class BinaryViewerViewModel : ViewModelBase, IModalDialogViewModel
    {
        private bool? _dialogResult;

        public BinaryViewerViewModel(IDialogService dialogService, string filename)
        {
            FileName = filename;
            // The whole file is read at once in the constructor, so a missing or unreadable file
            // throws before the dialog exists.
            var bytes = File.ReadAllBytes(filename);
            var sb = new StringBuilder();
            // Each line is an eight-digit uppercase hex offset, two spaces, then up to sixteen
            // bytes as two uppercase digits each. A 20-byte file gives two lines starting 00000000
            // and 00000010, the second holding four bytes. An empty file gives empty text.
            for (int i = 0; i < bytes.Length; i += 16)
                sb.AppendLine($"{i:X8}  " + string.Join(" ", bytes.Skip(i).Take(16).Select(b => b.ToString("X2"))));
            HexText = sb.ToString();
        }

        public string FileName { get; }
        public string HexText { get; }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            private set { _dialogResult = value; RaisePropertyChanged(nameof(DialogResult)); }
        }

        public RelayCommand OkCmd => new RelayCommand(arg => DialogResult = true);
    }

    public class TextViewModel : ViewModelBase
    {
        public TextViewModel(string title, string text)
        {
            Title = title;
            Text = text;
        }

        public string Title { get; }
        public string Text { get; }
    }
}
