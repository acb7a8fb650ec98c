/*
 * Backs the main window of a utility that builds a command line for an external executable, runs
 * it, and inspects the files it writes. The constructor loads the selectable lists. Choosing a
 * task enables tabs and fills default values. BuildArgumentList turns the bound fields into option
 * text, which is used both to start the child process in worker_DoWork and to write .cmd files;
 * OpenClicked reads those files back through ParseOptions. Child output lines are marshalled into
 * ListboxResults, and PutTaskDelay polls that list for the "EKMS Exit" line to know a run has
 * ended. Splitter, zeroize and tag-parse tools report through model events into the same list.
 */
namespace KPUApp.ViewModels
{
    using System;
    using System.IO;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Management;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using log4net;

    using KPUApp.Helpers;
    using KPUApp.Models;
    using KPUApp.Views;

    using KSRApp.Helpers;
    using KSRApp.Models;
    using KSRApp.Views;
    using KSRApp.ViewModels;

    using MvvmDialogs;

    using eWinForms = System.Windows.Forms;

    /// <summary>
    /// Every option is held as a string backing field. The properties trim input, notify bindings
    /// through RaisePropertyChanged, and mostly set unsavedData. The private fields, not the
    /// display getters, are what BuildArgumentList serializes, so a field can hold a full path
    /// while its property shows only the file name.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        #region Private Data Members

        /// <summary>
        /// Exceptions caught throughout the class are written here at debug level and then dropped;
        /// this logger is the only record of most failures.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("MainWindowViewModel");

        /// <summary>
        /// True while no run or tool is in progress. Execute, BinaryFileSplitter, Zeroize and
        /// ParseTag clear it, and each path that finishes a run sets it back.
        /// </summary>
        private bool canExecute = true;

        /// <summary>
        /// Created once in the constructor and used for the help and binary-viewer dialogs, with
        /// this view model passed as the owner.
        /// </summary>
        private readonly IDialogService dlgService;

        /// <summary>
        /// An empty value makes the FileDirectory getter fall back to the application base
        /// directory. Output names are appended to it with plain string concatenation, so it is
        /// expected to end with a separator.
        /// </summary>
        private string fileDirectory = string.Empty;
        /// <summary>
        /// Remembers the folder of the last file chosen for splitting, so the next splitter dialog
        /// opens there; it falls back to the application directory while empty.
        /// </summary>
        private string ctsDirectory = string.Empty;
        /// <summary>
        /// Same role as ctsDirectory, but for the zeroize file dialog.
        /// </summary>
        private string zeroizeDirectory = string.Empty;
        private string parseTagDirectory = string.Empty;

        /// <summary>
        /// Input-file fields keep whatever full path was chosen or parsed. Their getters show only
        /// the file name, while BuildArgumentList passes the stored path unchanged.
        /// </summary>
        private string inputFile8727 = string.Empty;
        private string inputKeyFile = string.Empty;
        /// <summary>
        /// Two message-file inputs used by the benign-fill tasks; index 0 is also reused by the
        /// single-message tasks.
        /// </summary>
        private string bfMsgFile0 = string.Empty;
        private string bfMsgFile1 = string.Empty;
        /// <summary>
        /// Prefix typed or picked by BrowseBaseFileName and expanded into the four output names by
        /// SetBaseFileName; it is not written to .cmd files.
        /// </summary>
        private string outputBaseFileName = string.Empty;
        /// <summary>
        /// Output-file fields hold bare names relative to FileDirectory; BuildArgumentList,
        /// ParseTag and the View methods prepend the directory.
        /// </summary>
        private string outputKeySegFile = string.Empty;
        private string outputKeyTagFile = string.Empty;
        private string outputSerialPortFile = string.Empty;
        private string outputParsedFile = string.Empty;
        private string outputResults = string.Empty;

        /// <summary>
        /// Equipment values serialize as -equip.* options, and each is written only when non-empty.
        /// </summary>
        private string equipmentName = string.Empty;
        private string equipmentDistribution = string.Empty;
        private string equipmentBusAddress = string.Empty;

        /// <summary>
        /// Platform fields; platformBussed round-trips through the -plats.suffix option, where 1
        /// means true.
        /// </summary>
        private string platformName = string.Empty;
        private string platformDistribution = string.Empty;
        private bool platformBussed = false;

        /// <summary>
        /// Communication settings are kept as text. Numeric checks happen only when a .cmd file is
        /// parsed, not when values are typed.
        /// </summary>
        private string commPort = string.Empty;
        /// <summary>
        /// Written as "-comms.wakeup 1" only when true; parsing maps any non-zero integer to true.
        /// </summary>
        private bool commWakeup;
        private string commTimer1 = string.Empty;
        private string commTimer2 = string.Empty;
        private string commSecondaryAddress = string.Empty;
        private string commConnectionRetries = string.Empty;
        private string commBaudRate = string.Empty;
        private string commStationId = string.Empty;
        /// <summary>
        /// Like commWakeup, this flag appears in the argument list only when set, as
        /// "-comms.resend102 1".
        /// </summary>
        private bool commResend102;

        /// <summary>
        /// Fields for the -dstag.* option group; each non-empty one becomes one option in
        /// BuildArgumentList.
        /// </summary>
        private string shortTitle = string.Empty;
        private string edition = string.Empty;
        private string textID = string.Empty;
        private string keyUse = string.Empty;
        private string ds100class = string.Empty;
        private string regNo = string.Empty;
        private string startSegment = string.Empty;
        private string totalSegments = string.Empty;
        private string trKEKID = string.Empty;

        /// <summary>
        /// Fields for the -t3tag.* option group. The day, month and year parts are range-checked
        /// only in ParseOptions.
        /// </summary>
        private string suffix = string.Empty;
        private string designator = string.Empty;
        private string dataType = string.Empty;
        private string keyType = string.Empty;
        private string effectiveDay = string.Empty;
        private string effectiveMonth = string.Empty;
        private string effectiveYear = string.Empty;
        private string expirationDay = string.Empty;
        private string expirationMonth = string.Empty;
        private string expirationYear = string.Empty;
        private string keySource = string.Empty;
        private string decryptLocation = string.Empty;

        /// <summary>
        /// Serialized as -plats.* options, but they are reset by ClearTagsForm rather than
        /// ClearPlatformForm.
        /// </summary>
        private string platformDataType = string.Empty;
        private string platformDecryptionLocation = string.Empty;

        /// <summary>
        /// Filled by ParseOptions from -files.filename and -files.apppath.
        /// </summary>
        private string sendFileName = string.Empty;
        private string appPath = string.Empty;

        // Tricky, but switching the tabs this way is a lot easier:
        private bool filesTabEnabled;
        /// <summary>
        /// ClearAndDisplayControls sets all four tab flags together for each task, so their
        /// combination always reflects the selected task.
        /// </summary>
        private bool commsTabEnabled;
        private bool tagsTabEnabled;
        private bool platformTabEnabled;

        /// <summary>
        /// Set by most value setters when a value changes, and cleared after a task switch, open or
        /// save. SaveQuery checks it before opening another file or exiting. Some setters, such as
        /// CommsPort, CommsTimer2 and OutputResults, do not set it.
        /// </summary>
        private bool unsavedData;

        /// <summary>
        /// Set by OpenClicked and preferred over FileDirectory as the starting folder for both open
        /// and save-as dialogs.
        /// </summary>
        private string lastOpenedFolder = string.Empty;

        /// <summary>
        /// Created on the background worker thread in worker_DoWork. It is disposed and set to null
        /// on the UI thread, either by PutTaskDelay when the exit line arrives or by CancelEkms.
        /// </summary>
        private Process processEkms;

        /// <summary>
        /// Backing fields for the five selection properties; they start null until the constructor
        /// or the user picks a value.
        /// </summary>
        private EquipmentItem equipItem;
        private TaskItem taskItem;
        private ProtocolItem protocolItem;
        private ComPortItem comPortItem;
        private NameTypeItem tagTypeItem;

        /// <summary>
        /// Starts collapsed; HideTier3Controls shows it only for tag tasks other than the three
        /// that need no tier-3 fields.
        /// </summary>
        private Visibility tagsTier3GridVisibility = Visibility.Collapsed;

        /// <summary>
        /// Read by UpdateInfoLabel to build its progress text.
        /// </summary>
        private int currentPass;
        private int totalPasses;
        private int currentSector;
        private int totalSectors;

        /// <summary>
        /// Path of the .cmd file currently associated with the form. It stays empty until Open or
        /// Save As, and while empty SaveClicked goes through Save As.
        /// </summary>
        private string currentFileName = string.Empty;

        /// <summary>
        /// One collection per tag type, refilled by ParseTag and handed to ParseResultsViewModel;
        /// ParseTag clears all six first, so a failed parse leaves them empty.
        /// </summary>
        private ObservableCollection<AddiTag> _addiTags = new ObservableCollection<AddiTag>();
        private ObservableCollection<FciTag> _fciTags = new ObservableCollection<FciTag>();
        private ObservableCollection<JmpsTag> _jmpsTags = new ObservableCollection<JmpsTag>();
        private ObservableCollection<Ds100Tag> _ds100Tags = new ObservableCollection<Ds100Tag>();
        private ObservableCollection<MidsTag> _midsTags = new ObservableCollection<MidsTag>();
        private ObservableCollection<JtrsTag> _jtrsTags = new ObservableCollection<JtrsTag>();

        #endregion


        #region Public Data Members

        /// <summary>
        /// Lines shown in the results list. It also works as the completion signal: PutTaskDelay
        /// watches its last entry for "EKMS Exit". Because it is bound, process callbacks marshal
        /// changes to it through the dispatcher.
        /// </summary>
        public ObservableCollection<string> ListboxResults { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// The four lists below are filled once by the constructor and not changed afterwards in
        /// this class.
        /// </summary>
        public ObservableCollection<EquipmentItem> EquipmentList { get; set; } = new ObservableCollection<EquipmentItem>();

        public ObservableCollection<TaskItem> TaskList { get; set; } = new ObservableCollection<TaskItem>();

        public ObservableCollection<ProtocolItem> ProtocolList { get; set; } = new ObservableCollection<ProtocolItem>();

        public ObservableCollection<ComPortItem> ComPortList { get; set; } = new ObservableCollection<ComPortItem>();

        public ObservableCollection<NameTypeItem> TagTypeList { get; set; } = new ObservableCollection<NameTypeItem>();
        #endregion


        #region Public Properties

        /// <summary>
        /// Plain auto-properties with no change notification, so a later assignment does not update
        /// a bound view.
        /// </summary>
        public Visibility FileInputVisibility { get; set; }

        public Visibility TagParsingVisibility { get; set; }

        /// <summary>
        /// Set to "KPU" in the constructor; it has no change notification.
        /// </summary>
        public string WindowsTitle { get; set; }

        /// <summary>
        /// Any change, including a clear to null, marks the form unsaved. ParseOptions selects an
        /// entry by matching its EquipmentId text.
        /// </summary>
        public EquipmentItem SelectedEquipment
        {
            get { return this.equipItem; }
            set
            {
                if (value == this.equipItem) return;
                this.equipItem = value;
                this.unsavedData = true;
                RaisePropertyChanged(nameof(SelectedEquipment));
            }
        }

        /// <summary>
        /// The first assignment from null does not mark the form unsaved, so the default chosen in
        /// ChangeValuesBasedOnTask counts as an edit only when it replaces an existing choice.
        /// </summary>
        public ProtocolItem SelectedProtocol
        {
            get { return this.protocolItem; }
            set
            {
                if (value == this.protocolItem) return;
                // A change away from an existing protocol counts as an edit; the first selection
                // from null does not.
                if (this.protocolItem != null)
                   this.unsavedData = true;

                this.protocolItem = value;
                RaisePropertyChanged(nameof(SelectedProtocol));
            }
        }

        /// <summary>
        /// Uses the same rule as SelectedProtocol: only a change away from an existing port is
        /// treated as an edit.
        /// </summary>
        public ComPortItem SelectedComPort
        {
            get { return this.comPortItem; }
            set
            {
                if (value == this.comPortItem) return;
                if (this.comPortItem != null)
                    this.unsavedData = true;
                this.comPortItem = value;
                RaisePropertyChanged(nameof(SelectedComPort));
            }
        }

        /// <summary>
        /// Choosing a task resets the form: it clears the results, sets tab states and defaults,
        /// then clears unsavedData because those defaults are not user edits. A null value is not
        /// supported, since ClearAndDisplayControls reads SelectedTask.TaskId.
        /// </summary>
        public TaskItem SelectedTask
        {
            get { return this.taskItem; }
            set
            {
                if (value == this.taskItem) return;
                UIServices.SetBusyState();
                // Must be assigned before the reset calls, because ClearAndDisplayControls and the
                // SetDefaults methods read SelectedTask.
                this.taskItem = value;
                ClearMainForm();
                ChangeValuesBasedOnTask();
                RaisePropertyChanged(nameof(SelectedTask));
                // Done after the defaults are applied, because the property setters used to fill
                // them each set unsavedData.
                unsavedData = false;
                UIServices.SetNonBusyState();
            }
        }

        /// <summary>
        /// Each change persists the tag type and the current COM port name into a new
        /// UserPreferences instance and saves it.
        /// </summary>
        public NameTypeItem SelectedTagType
        {
            get { return this.tagTypeItem; }
            set
            {
                if (value == this.tagTypeItem) return;
                this.tagTypeItem = value;

                // Save the selected tag type and com port to the user preferences
                UserPreferences saveFile = new UserPreferences();
                // Reads back through the getter, which already returns the new value because the
                // field was assigned just above.
                if (SelectedTagType != null)
                    saveFile.PgrmTagType = SelectedTagType.Name;
                if (SelectedComPort != null)
                    saveFile.PgrmComPort = SelectedComPort.ComPortName;

                saveFile.Save();

                RaisePropertyChanged(nameof(SelectedTagType));
            }
        }

        /// <summary>
        /// Clearing comes before defaults because ClearAndDisplayControls empties the forms of
        /// disabled tabs; defaults written first would be wiped.
        /// </summary>
        private void ChangeValuesBasedOnTask()
        {
            ClearAndDisplayControls();

            // Lazy
            if (SelectedProtocol == null)
                SelectedProtocol = ProtocolList[0];

            // The protocol default above uses ProtocolList[0], so the protocol list must not be
            // empty when a task is first selected.
            SetDefaultsFilesTab();
            SetDefaultsCommsTab();
            SetDefaultsDs100Tags();
            SetDefaultsTier3Tags();
            SetDefaultsPlatformTags();
        }

        /// <summary>
        /// Fills default file names for tasks that use files; tasks without a case keep whatever
        /// the files tab already holds.
        /// </summary>
        private void SetDefaultsFilesTab()
        {
            switch (SelectedTask.TaskId)
            {
                case ListHelper.TasksEnum.eReceiveKey:
                    // Output defaults for receiving; on the next Execute, AdjustFileNames renames
                    // them with a "__n" counter if KpuParsed.txt already exists in FileDirectory.
                    OutputParsedFile = "KpuParsed.txt";
                    OutputKeyTagFile = "KpuKeyTag.bin";
                    OutputKeySegFile = "KpuKeySeg.bin";
                    outputSerialPortFile = "KpuSerialPort.bin";
                    break;

                case ListHelper.TasksEnum.eSendIssueKey:
                case ListHelper.TasksEnum.eSendFillKey:
                    InputKeyFile = "key.dat";
                    break;

                // These tasks also set OutputResults, which makes PutTaskDelay write the results
                // list to that file when the run ends.
                case ListHelper.TasksEnum.eSmartTBenignFillLoad:
                case ListHelper.TasksEnum.eSmartTBenignFillRecovery:
                    BFMessageInputFile0 =  "AKDELIV ECURS";
                    BFMessageInputFile1 = "KRDELIV ECURS";
                    OutputResults = "OutputResults";
                    break;

                case ListHelper.TasksEnum.eSendBenignFillMessage:
                    BFMessageInputFile0 = "BenignMessage.dat";
                    break;

                case ListHelper.TasksEnum.eSendBFResponseRequest:
                    BFMessageInputFile0 = "BenignResponseRequest.dat";
                    break;

                // Both this task and audit receipt reuse the 8727 input field, each with its own
                // default name.
                case ListHelper.TasksEnum.eReadFdusFromFile:
                    InputFile8727 = "8727.dat";
                    break;

                case ListHelper.TasksEnum.eReceiveAuditData:
                    InputFile8727 = "AuditData";
                    break;
            }
        }

        /// <summary>
        /// The version task is skipped because its comms tab is disabled and cleared by
        /// ClearAndDisplayControls.
        /// </summary>
        private void SetDefaultsCommsTab()
        {
            if (ListHelper.TasksEnum.eGetVersion == SelectedTask.TaskId) return;

            // Defaults are plain strings; BuildArgumentList writes them as "-comms.baudrate 9600",
            // "-comms.connectionretries 20" and so on.
            CommsBaudRate = "9600";
            CommsStationId = "T3Comms164";
            CommsConnectionRetries = "20";
            CommsTimer1 = "1000";
            CommsTimer2 = "1000";
        }

        private void SetDefaultsDs100Tags()
        {
            switch (SelectedTask.TaskId)
            {
                case ListHelper.TasksEnum.eSendIssueKey:
                case ListHelper.TasksEnum.eSendFillKeyDs100Tag:
                case ListHelper.TasksEnum.eSendRCMSPayload:
                case ListHelper.TasksEnum.eAddPlatEqpKeys:
                    break;
            }
        }

        private void SetDefaultsTier3Tags()
        {
            switch (SelectedTask.TaskId)
            {
                case ListHelper.TasksEnum.eSendFillKeyTier3Tag:
                case ListHelper.TasksEnum.eSendRCMSPayload:
                case ListHelper.TasksEnum.eAddPlatEqpKeys:
                    break;
            }
        }

        private void SetDefaultsPlatformTags()
        {
            switch (SelectedTask.TaskId)
            {
                case ListHelper.TasksEnum.eAddEquipment:
                case ListHelper.TasksEnum.eAddPlatform:
                case ListHelper.TasksEnum.eAddPlatEqpKeys:
                    break;
            }
        }

        /// <summary>
        /// Maps the task to tab states. For example, eSendFillKeyTier3Tag enables files, comms and
        /// tags, disables platform, clears the platform form, and shows the tier-3 grid. Forms for
        /// disabled tabs are cleared so their values do not leak into BuildArgumentList.
        /// </summary>
        private void ClearAndDisplayControls()
        {
            switch (SelectedTask.TaskId)
            {
                case ListHelper.TasksEnum.eReceiveKey:
                case ListHelper.TasksEnum.eSendFillKey:
                case ListHelper.TasksEnum.eSendBenignFillMessage:
                case ListHelper.TasksEnum.eZeroizeKeyStatReq:
                case ListHelper.TasksEnum.eReceiveAuditData:
                case ListHelper.TasksEnum.eReadFdusFromFile:
                case ListHelper.TasksEnum.eSendBFResponseRequest:
                case ListHelper.TasksEnum.eSmartTBenignFillLoad:
                case ListHelper.TasksEnum.eSmartTBenignFillRecovery:

                    FilesTabEnabled = true;
                    CommsTabEnabled = true;
                    TagsTabEnabled = false;
                    PlatformTabEnabled = false;
                    ClearTagsForm();
                    ClearPlatformForm();
                    break;

                // Tag tasks keep their tag values but drop platform data; HideTier3Controls then
                // decides whether the tier-3 block is visible.
                case ListHelper.TasksEnum.eSendIssueKey:
                case ListHelper.TasksEnum.eSendFillKeyDs100Tag:
                case ListHelper.TasksEnum.eSendFillKeyTier3Tag:
                case ListHelper.TasksEnum.eSendTrKekPackage:
                    FilesTabEnabled = true;
                    CommsTabEnabled = true;
                    TagsTabEnabled = true;
                    PlatformTabEnabled = false;
                    ClearPlatformForm();
                    HideTier3Controls(this.taskItem.TaskId);
                    break;

                case ListHelper.TasksEnum.eAddEquipment:
                case ListHelper.TasksEnum.eAddPlatform:
                    FilesTabEnabled = true;
                    CommsTabEnabled = true;
                    TagsTabEnabled = false;
                    PlatformTabEnabled = true;
                    ClearTagsForm();
                    break;

                // Both of these tasks use every tab, so nothing is cleared and the tier-3
                // visibility stays as it was last set.
                case ListHelper.TasksEnum.eSendRCMSPayload:
                case ListHelper.TasksEnum.eAddPlatEqpKeys:
                    FilesTabEnabled = true;
                    CommsTabEnabled = true;
                    TagsTabEnabled = true;
                    PlatformTabEnabled = true;
                    break;

                // The version task needs only the task alias, so every tab is cleared and
                // BuildArgumentList returns right after -tasks.
                case ListHelper.TasksEnum.eGetVersion:
                    FilesTabEnabled = false;
                    CommsTabEnabled = false;
                    TagsTabEnabled = false;
                    PlatformTabEnabled = false;
                    ClearFilesForm();
                    ClearCommsForm();
                    ClearTagsForm();
                    ClearPlatformForm();
                    break;

                // An unlisted task disables all tabs and clears everything, including the results
                // list through ClearForms.
                default:
                    FilesTabEnabled = false;
                    CommsTabEnabled = false;
                    TagsTabEnabled = false;
                    PlatformTabEnabled = false;
                    ClearForms();
                    break;
            }

            // Needed because the clear methods above go through setters that mark the form
            // unsaved.
            unsavedData = false;
        }

        /// <summary>
        /// Collapses the tier-3 grid for issue-key, DS100 fill and TrKEK tasks; any other tag task,
        /// such as eSendFillKeyTier3Tag, makes it visible.
        /// </summary>
        private void HideTier3Controls(ListHelper.TasksEnum nIdx)
        {
            if ((ListHelper.TasksEnum.eSendIssueKey == nIdx) || (ListHelper.TasksEnum.eSendFillKeyDs100Tag == nIdx) ||
                (ListHelper.TasksEnum.eSendTrKekPackage == nIdx))
            {
                TagsTier3GridVisibility = Visibility.Collapsed;
                return;
            }

            TagsTier3GridVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Base directory of the running application. Execute joins "EKMS.exe" directly onto it,
        /// and FileDirectory uses it as a fallback.
        /// </summary>
        public string AppDirectory
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// Bound flag that shows whether a run is in progress. Note that the ExecuteCmd predicate
        /// does not consult it.
        /// </summary>
        public bool CanExecute
        {
            get
            {
                return canExecute;
            }
            set
            {
                if (value == canExecute)
                {
                    return;
                }
                canExecute = value;
                RaisePropertyChanged(nameof(CanExecute));
            }
        }

        /// <summary>
        /// The getter falls back to AppDirectory while the field is empty. The setter ignores null
        /// or empty input, so clearing must go through ClearFileDirectory.
        /// </summary>
        public string FileDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(fileDirectory))
                    return fileDirectory;

                return AppDirectory;
            }
            set
            {
                // Empty values are rejected here, which is why ClearFileDirectory writes the field
                // directly instead.
                if (string.IsNullOrEmpty(value))
                    return;
                if (value == fileDirectory)
                    return;
                // Setting the first directory from empty is not treated as an edit; replacing an
                // existing one is.
                if (!string.IsNullOrEmpty(fileDirectory))
                    unsavedData = true;

                // Comparison happens before trimming, so " C:\x\ " compared with "C:\x\" passes
                // the check and still stores, persists and notifies the same trimmed value.
                fileDirectory = value.Trim();

                // Also store a default directory in the registry.
                UserPreferences saveFile = new UserPreferences();
                saveFile.PgrmDataDirectory = fileDirectory;
                saveFile.Save();

                RaisePropertyChanged(nameof(FileDirectory));
            }
        }

        /// <summary>
        /// Has no change notification; it is set only from the splitter dialog. A null value would
        /// throw at Trim.
        /// </summary>
        public string CtsDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(ctsDirectory))
                    return ctsDirectory;

                return AppDirectory;
            }
            set
            {
                // Same pattern as CtsDirectory: returns AppDirectory while empty and does not
                // notify.
                if (value == ctsDirectory) return;
                ctsDirectory = value.Trim();
            }
        }

        public string ZeroizeDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(zeroizeDirectory))
                    return zeroizeDirectory;

                return AppDirectory;
            }
            set
            {
                if (value == zeroizeDirectory) return;
                zeroizeDirectory = value.Trim();
            }
        }

        /// <summary>
        /// The field keeps the full path while bindings see only the name. For example,
        /// "C:\data\8727.dat" shows as "8727.dat", but BuildArgumentList passes "C:\data\8727.dat".
        /// </summary>
        public string InputFile8727
        {
            get
            {
                // Path.GetFileName is skipped for an empty field, so an empty field displays as
                // empty.
                if (!string.IsNullOrEmpty(inputFile8727))
                    return Path.GetFileName(inputFile8727);

                return inputFile8727;
            }
            set
            {
                // Compared against the stored full path, so assigning the displayed short name
                // counts as a change and replaces the path with that name.
                if (value == inputFile8727)
                    return;
                inputFile8727 = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(InputFile8727));
            }
        }

        /// <summary>
        /// Same split between stored path and displayed name as InputFile8727; used by the
        /// issue-key and fill-key tasks.
        /// </summary>
        public string InputKeyFile
        {
            get
            {
                if (!string.IsNullOrEmpty(inputKeyFile))
                    return Path.GetFileName(inputKeyFile);

                return inputKeyFile;
            }
            set
            {
                if (value == inputKeyFile)
                    return;
                inputKeyFile = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(InputKeyFile));
            }
        }

        /// <summary>
        /// Message input file 0; the stored path goes out as -files.bfmessagefile0.
        /// </summary>
        public string BFMessageInputFile0
        {
            get
            {
                if (!string.IsNullOrEmpty(bfMsgFile0))
                    return Path.GetFileName(bfMsgFile0);

                return bfMsgFile0;
            }
            set
            {
                if (value == bfMsgFile0)
                    return;
                bfMsgFile0 = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(BFMessageInputFile0));
            }
        }

        public string BFMessageInputFile1
        {
            get
            {
                if (!string.IsNullOrEmpty(bfMsgFile1))
                    return Path.GetFileName(bfMsgFile1);

                return bfMsgFile1;
            }
            set
            {
                if (value == bfMsgFile1)
                    return;
                bfMsgFile1 = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(BFMessageInputFile1));
            }
        }

        /// <summary>
        /// The getter strips any directory part, so callers that build paths always combine
        /// FileDirectory with the bare name.
        /// </summary>
        public string OutputParsedFile
        {
            get { return Path.GetFileName(outputParsedFile); }
            set
            {
                if (value == outputParsedFile)
                    return;
                outputParsedFile = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(OutputParsedFile));
            }
        }

        public string OutputKeySegFile
        {
            get { return Path.GetFileName(outputKeySegFile); }
            set
            {
                if (value == outputKeySegFile)
                    return;
                outputKeySegFile = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(OutputKeySegFile));
            }
        }

        /// <summary>
        /// Unlike the other file fields, changes here do not mark the form unsaved, since the value
        /// is never written to a .cmd file.
        /// </summary>
        public string OutputBaseFileName
        {
            get { return outputBaseFileName; }
            set
            {
                if (value == outputBaseFileName)
                    return;
                outputBaseFileName = value.Trim();
                RaisePropertyChanged(nameof(OutputBaseFileName));
            }
        }

        public string OutputKeyTagFile
        {
            get { return Path.GetFileName(outputKeyTagFile); }
            set
            {
                if (value == outputKeyTagFile)
                    return;

                outputKeyTagFile = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(OutputKeyTagFile));
            }
        }

        public string OutputSerialPortFile
        {
            get { return Path.GetFileName(outputSerialPortFile); }
            set
            {
                if (value == outputSerialPortFile)
                    return;

                outputSerialPortFile = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(OutputSerialPortFile));
            }
        }

        /// <summary>
        /// Name of the summary file that PutTaskDelay writes after a run. It is not part of the
        /// argument list and does not mark the form unsaved.
        /// </summary>
        public string OutputResults
        {
            get { return Path.GetFileName(outputResults); }
            set
            {
                if (value == outputResults)
                    return;

                outputResults = value.Trim();
                RaisePropertyChanged(nameof(OutputResults));
            }
        }

        /// <summary>
        /// Like every string setter here, this trims the value, so a null value throws. Setting " A
        /// " when the field holds "A" passes the equality check, stores "A" again, notifies, and
        /// marks unsaved.
        /// </summary>
        public string EquipmentName
        {
            get { return equipmentName; }
            set
            {
                if (value == equipmentName)
                    return;

                equipmentName = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(EquipmentName));
            }
        }

        public string EquipmentDistribution
        {
            get
            {
                return equipmentDistribution;
            }
            set
            {
                if (value == equipmentDistribution) return;
                equipmentDistribution = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(EquipmentDistribution));
            }
        }

        public string PlatformName
        {
            get
            {
                return this.platformName;
            }
            set
            {
                if (value == this.platformName) return;
                this.platformName = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(PlatformName));
            }
        }

        public string PlatformDistribution
        {
            get
            {
                return this.platformDistribution;
            }
            set
            {
                if (value == this.platformDistribution) return;
                this.platformDistribution = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(PlatformDistribution));
            }
        }

        public bool PlatformBussed
        {
            get
            {
                return this.platformBussed;
            }
            set
            {
                if (value == this.platformBussed) return;
                this.platformBussed = value;
                unsavedData = true;
                RaisePropertyChanged(nameof(PlatformBussed));
            }
        }

        /// <summary>
        /// Cleared by ClearCommsForm but not serialized by BuildArgumentList, and changes do not
        /// mark the form unsaved.
        /// </summary>
        public string CommsPort
        {
            get { return this.commPort; }
            set
            {
                if (value == this.commPort) return;
                this.commPort = value.Trim();
                RaisePropertyChanged(nameof(CommsPort));
            }
        }

        public bool CommsWakeup
        {
            get { return this.commWakeup; }
            set
            {
                if (value == this.commWakeup) return;
                this.commWakeup = value;
                unsavedData = true;
                RaisePropertyChanged(nameof(CommsWakeup));
            }
        }

        /// <summary>
        /// Accepted from .cmd files only when its value parses to 0 through 255. Typed values are
        /// not checked, and changes do not mark the form unsaved.
        /// </summary>
        public string CommsSecondaryAddress
        {
            get { return this.commSecondaryAddress; }
            set
            {
                if (value == this.commSecondaryAddress) return;
                this.commSecondaryAddress = value.Trim();
                RaisePropertyChanged(nameof(CommsSecondaryAddress));
            }
        }

        public string CommsTimer1
        {
            get { return this.commTimer1; }
            set
            {
                if (value == this.commTimer1) return;
                this.commTimer1 = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(CommsTimer1));
            }
        }

        /// <summary>
        /// Unlike CommsTimer1, a change here does not set unsavedData.
        /// </summary>
        public string CommsTimer2
        {
            get { return this.commTimer2; }
            set
            {
                if (value == this.commTimer2) return;
                this.commTimer2 = value.Trim();
                RaisePropertyChanged(nameof(CommsTimer2));
            }
        }

        public string CommsConnectionRetries
        {
            get { return this.commConnectionRetries; }
            set
            {
                if (value == this.commConnectionRetries) return;
                this.commConnectionRetries = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(CommsConnectionRetries));
            }
        }

        /// <summary>
        /// SaveCmdFile refuses to write a non-version task whose argument text lacks
        /// -comms.baudrate, so this must be non-empty to save.
        /// </summary>
        public string CommsBaudRate
        {
            get { return this.commBaudRate; }
            set
            {
                if (value == this.commBaudRate) return;
                this.commBaudRate = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(CommsBaudRate));
            }
        }

        public string CommsStationId
        {
            get { return this.commStationId; }
            set
            {
                if (value == this.commStationId) return;
                this.commStationId = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(CommsStationId));
            }
        }

        public bool CommsResend102
        {
            get { return this.commResend102; }
            set
            {
                if (value == this.commResend102) return;
                this.commResend102 = value;
                unsavedData = true;
                RaisePropertyChanged(nameof(CommsResend102));
            }
        }

        public string ShortTitle
        {
            get { return shortTitle; }
            set
            {
                if (value == shortTitle)
                    return;

                shortTitle = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(ShortTitle));
            }
        }

        public string Edition
        {
            get { return edition; }
            set
            {
                if (value == edition)
                    return;

                edition = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(Edition));
            }
        }

        public string TextID
        {
            get { return textID; }
            set
            {
                if (value == textID)
                    return;

                textID = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(TextID));
            }
        }

        public string KeyUse
        {
            get { return keyUse; }
            set
            {
                if (value == keyUse)
                    return;

                keyUse = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(KeyUse));
            }
        }

        /// <summary>
        /// Serialized under the option name -dstag.classification.
        /// </summary>
        public string DS100Class
        {
            get { return ds100class; }
            set
            {
                if (value == ds100class)
                    return;

                ds100class = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(DS100Class));
            }
        }

        public string RegNo
        {
            get { return regNo; }
            set
            {
                if (value == regNo)
                    return;

                regNo = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(RegNo));
            }
        }

        public string StartSegment
        {
            get { return startSegment; }
            set
            {
                if (value == startSegment)
                    return;

                startSegment = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(StartSegment));
            }
        }

        public string TotalSegments
        {
            get { return totalSegments; }
            set
            {
                if (value == totalSegments)
                    return;

                totalSegments = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(TotalSegments));
            }
        }

        /// <summary>
        /// Written as -dstag.trkekid; it belongs to the DS100 tag group.
        /// </summary>
        public string TrKEKID
        {
            get { return trKEKID; }
            set
            {
                if (value == trKEKID)
                    return;

                trKEKID = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(TrKEKID));
            }
        }

        public string Suffix
        {
            get { return suffix; }
            set
            {
                if (value == suffix)
                    return;
                suffix = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(Suffix));
            }
        }

        public string Designator
        {
            get { return designator; }
            set
            {
                if (value == designator)
                    return;
                designator = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(Designator));
            }
        }

        public string DataType
        {
            get { return dataType; }
            set
            {
                if (value == dataType)
                    return;
                dataType = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(DataType));
            }
        }

        public string KeyType
        {
            get { return keyType; }
            set
            {
                if (value == keyType)
                    return;
                keyType = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(KeyType));
            }
        }

        /// <summary>
        /// Typed values are stored as given. When read from a .cmd file, only integers 0 through 31
        /// are accepted, and months and years have similar bounds.
        /// </summary>
        public string EffectiveDay
        {
            get { return effectiveDay; }
            set
            {
                if (value == effectiveDay)
                    return;
                effectiveDay = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(EffectiveDay));
            }
        }

        public string EffectiveMonth
        {
            get { return effectiveMonth; }
            set
            {
                if (value == effectiveMonth)
                    return;
                effectiveMonth = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(EffectiveMonth));
            }
        }

        public string EffectiveYear
        {
            get { return effectiveYear; }
            set
            {
                if (value == effectiveYear)
                    return;
                effectiveYear = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(EffectiveYear));
            }
        }

        public string ExpirationDay
        {
            get { return expirationDay; }
            set
            {
                if (value == expirationDay)
                    return;
                expirationDay = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(ExpirationDay));
            }
        }

        public string ExpirationMonth
        {
            get { return expirationMonth; }
            set
            {
                if (value == expirationMonth)
                    return;
                expirationMonth = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(ExpirationMonth));
            }
        }

        public string ExpirationYear
        {
            get { return expirationYear; }
            set
            {
                if (value == expirationYear)
                    return;
                expirationYear = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(ExpirationYear));
            }
        }

        public string KeySource
        {
            get { return keySource; }
            set
            {
                if (value == keySource)
                    return;
                keySource = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(KeySource));
            }
        }

        public string DecryptLocation
        {
            get { return decryptLocation; }
            set
            {
                if (value == decryptLocation)
                    return;
                decryptLocation = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(DecryptLocation));
            }
        }

        public string PlatformDataType
        {
            get
            {
                return platformDataType;
            }
            set
            {
                if (value == platformDataType)
                    return;
                platformDataType = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(PlatformDataType));
            }
        }

        public string PlatformDecryptionLocation
        {
            get
            {
                return platformDecryptionLocation;
            }
            set
            {
                if (value == platformDecryptionLocation)
                    return;
                platformDecryptionLocation = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(PlatformDecryptionLocation));
            }
        }

        /// <summary>
        /// Accepted from a .cmd file only as an integer from 0 through 255.
        /// </summary>
        public string EquipmentBusAddress
        {
            get
            {
                return equipmentBusAddress;
            }
            set
            {
                if (value == equipmentBusAddress)
                    return;
                equipmentBusAddress = value.Trim();
                unsavedData = true;
                RaisePropertyChanged(nameof(EquipmentBusAddress));
            }
        }

        /// <summary>
        /// The four tab flags only notify on change; ClearAndDisplayControls is the only place in
        /// this class that sets them.
        /// </summary>
        public bool FilesTabEnabled
        {
            get
            {
                return filesTabEnabled;
            }
            set
            {
                if (value == filesTabEnabled)
                    return;

                filesTabEnabled = value;
                RaisePropertyChanged(nameof(FilesTabEnabled));
            }
        }

        public bool CommsTabEnabled
        {
            get
            {
                return commsTabEnabled;
            }
            set
            {
                if (value == commsTabEnabled)
                    return;

                commsTabEnabled = value;
                RaisePropertyChanged(nameof(CommsTabEnabled));
            }
        }

        public bool TagsTabEnabled
        {
            get
            {
                return tagsTabEnabled;
            }
            set
            {
                if (value == tagsTabEnabled)
                    return;

                tagsTabEnabled = value;
                RaisePropertyChanged(nameof(TagsTabEnabled));
            }
        }

        public bool PlatformTabEnabled
        {
            get
            {
                return platformTabEnabled;
            }
            set
            {
                if (value == platformTabEnabled)
                    return;

                platformTabEnabled = value;
                RaisePropertyChanged(nameof(PlatformTabEnabled));
            }
        }

        /// <summary>
        /// Driven by HideTier3Controls; the default is Collapsed.
        /// </summary>
        public Visibility TagsTier3GridVisibility
        {
            get
            {
                return tagsTier3GridVisibility;
            }
            set
            {
                if (value == tagsTier3GridVisibility) return;
                tagsTier3GridVisibility = value;
                RaisePropertyChanged(nameof(TagsTier3GridVisibility));
            }
        }

        #endregion


        #region Public Commands
        /// <summary>
        /// Each get builds a new RelayCommand. This is the only command with a can-execute
        /// predicate, and CommandManager.InvalidateRequerySuggested calls make WPF re-evaluate it.
        /// </summary>
        public ICommand ExecuteCmd
        {
            get { return new RelayCommand(arg => Execute(), arg => CanExecuteProcess()); }
        }

        public ICommand AboutBoxCmd
        {
            get { return new RelayCommand(arg => AboutBox()); }
        }

        public ICommand HelpBoxCmd
        {
            get { return new RelayCommand(arg => HelpBox()); }
        }

        public ICommand BinaryFileSplitterCmd
        {
            get { return new RelayCommand(arg => BinaryFileSplitter()); }
        }

        public ICommand ZeroizeCmd
        {
            get { return new RelayCommand(arg => Zeroize()); }
        }

        public ICommand ParseTagCmd
        {
            get { return new RelayCommand(arg => ParseTag()); }
        }

        public ICommand ParseResultsCmd
        {
            get { return new RelayCommand(arg => ParseResultsTag()); }
        }

        /// <summary>
        /// Cancels a running child process; with no process it only clears the results list.
        /// </summary>
        public ICommand CancelCmd
        {
            get { return new RelayCommand(arg => CancelEkms()); }
        }
        
        /// <summary>
        /// Open, Save, Save As and Exit cooperate through currentFileName, lastOpenedFolder and
        /// unsavedData.
        /// </summary>
        public ICommand OpenCmd
        {
           get { return new RelayCommand(arg => OpenClicked()); }
        }

        public ICommand SaveCmd
        {
           get { return new RelayCommand(arg => SaveClicked()); }
        }

        public ICommand SaveAsCmd
        {
           get { return new RelayCommand(arg => SaveAsClicked()); }
        }

        public ICommand ExitCmd
        {
           get { return new RelayCommand(arg => ExitClicked()); }
        }
        
        public ICommand BrowseFileDirectoryCmd
        {
            get { return new RelayCommand(arg => BrowseForFileDirectory()); }
        }

        public ICommand ClearFileDirectoryCmd
        {
            get { return new RelayCommand(arg => ClearFileDirectory()); }
        }

        public ICommand Browse8727InputCmd
        {
            get { return new RelayCommand(arg => BrowseFor8727InputFile()); }
        }

        public ICommand Clear8727InputCmd
        {
            get { return new RelayCommand(arg => Clear8727InputFile()); }
        }

        public ICommand BrowseKeyInputCmd
        {
            get { return new RelayCommand(arg => BrowseForKeyInputFile()); }
        }

        public ICommand ClearKeyInputCmd
        {
            get { return new RelayCommand(arg => ClearKeyInputFile()); }
        }

        public ICommand BrowseBFMsgInputCmd0
        {
            get { return new RelayCommand(arg => BrowseForBFMsgInputFile0()); }
        }

        public ICommand ClearBFMsgInputCmd0
        {
            get { return new RelayCommand(arg => ClearBFMsgInputFile0()); }
        }

        public ICommand BrowseBFMsgInputCmd1
        {
            get { return new RelayCommand(arg => BrowseForBFMsgInputFile1()); }
        }

        public ICommand ClearBFMsgInputCmd1
        {
            get { return new RelayCommand(arg => ClearBFMsgInputFile1()); }
        }

        public ICommand ClearEquipmentTypeCmd
        {
            get { return new RelayCommand(arg => ClearEquipmentType()); }
        }
       
        public ICommand BrowseBaseFileNameCmd
        {
            get { return new RelayCommand(arg => BrowseBaseFileName()); }
        }

        public ICommand ViewKeyTagsCmd
        {
           get { return new RelayCommand(arg => ViewKeyTags()); }
        }

        public ICommand ViewKeySegCmd
        {
           get { return new RelayCommand(arg => ViewKeySegs()); }
        }

        public ICommand ViewSerialPortCmd
        {
            get { return new RelayCommand(arg => ViewSerialPort()); }
        }

        public ICommand ViewParsedCmd
        {
            get { return new RelayCommand(arg => ViewParsed()); }
        }

        public ICommand ViewResultsCmd
        {
           get { return new RelayCommand(arg => ViewResults()); }
        }

        public ICommand CTS153Cmd
        {
           get { return new RelayCommand(arg => ViewCTS153Help()); }
        }

        /// <summary>
        /// Exposes the same renaming that Execute performs before each run, so names can be
        /// advanced by hand.
        /// </summary>
        public ICommand AdjustFileNamesCmd
        {
           get { return new RelayCommand(arg => AdjustFileNames()); }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="lstEquip"></param>
        /// <param name="lstProtocols"></param>
        /// <param name="lstTasks"></param>
        /// <param name="lstComPorts"></param>
        public MainWindowViewModel(List<EquipmentItem> lstEquip, List<ProtocolItem> lstProtocols, List<TaskItem> lstTasks,
                                    List<NameTypeItem> lstTagType, List<ComPortItem> lstComPorts)
        {
            // Created before anything else because HelpBox and the viewers rely on it.
            dlgService = new DialogService();

            // Replaces the collection instance instead of adding to the initialiser's collection;
            // SelectedTagType stays null until set.
            TagTypeList = new ObservableCollection<NameTypeItem>(lstTagType);
            foreach (var e in lstEquip)
            {
                this.EquipmentList.Add(e);
            }

            foreach (var p in lstProtocols)
            {
                this.ProtocolList.Add(p);
            }

            // Tasks are added after protocols because selecting "Receive Key" runs the
            // SelectedTask setter, which falls back to ProtocolList[0]. If no task name matches,
            // SelectedTask stays null and ExecuteCmd is disabled; if several match, the last one
            // wins.
            foreach (var s in lstTasks)
            {
                this.TaskList.Add(s);
                // Case-insensitive match, so "receive key" also selects the task.
                if (string.Compare(s.TaskName, "Receive Key", true) == 0)
                    this.SelectedTask = s;
            }

            // Each port is selected in turn as it is added, so the last port in the list ends up
            // selected.
            foreach (var p in lstComPorts)
            {
                this.ComPortList.Add(p);
                this.SelectedComPort = p;
            }

            // Plain assignment with no notification; it relies on being set before the window
            // binds.
            WindowsTitle = "KPU";

            // Let user know that the ZenleVoConfig window needs to be closed if it's open
            if (IsZenleVoConfigRunning())
            {
                eWinForms.MessageBox.Show("ZenleVo Config is running! Please ensure it is NOT running while running this utility.",
                            "ZenleVo Config", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion




        #region private Methods

        /// <summary>
        /// Decides whether ExecuteCmd is enabled: there must be a task, and every task except the
        /// version query also needs a protocol.
        /// </summary>
        private bool CanExecuteProcess()
        {
            // Need some unique chars/strings for each of these
            if (SelectedTask == null) return false;

            // These only need the port and then execute
            if (SelectedTask.TaskId == ListHelper.TasksEnum.eGetVersion)
                return true;

            // The version task returned true above, so only the other tasks reach this protocol
            // check.
            if (SelectedProtocol == null) return false;

            return true;
        }

        /// <summary>
        /// Runs on the UI thread. Because the worker only launches the child process and returns at
        /// once, the end of the run is found by polling the results list in PutTaskDelay, not by
        /// RunWorkerCompleted.
        /// </summary>
        private async void Execute()
        {
            // Clearing first means the "Execution Started" line added below is the oldest entry,
            // and the polling loop checks only the newest one.
            ClearMainForm();
           
            CanExecute = false;

            // Done before building arguments, so the new output names are the ones passed to the
            // child process.
            AdjustFileNames();

            // Makes WPF query CanExecuteProcess again now that a run has begun.
            CommandManager.InvalidateRequerySuggested();
            UIServices.SetBusyState();

            ListboxResults.Add("Execution Started");

            // DoWork runs on a thread-pool thread; progress reporting is enabled, but the progress
            // handler is empty.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();

            // The async void method stays suspended here until the exit line arrives, then the
            // summary file is written.
            await PutTaskDelay();
        }

        /// <summary>
        /// Runs off the UI thread. Any failure to build or start the process posts the error and
        /// the "EKMS Exit" line, so the polling loop still ends and re-enables the form.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The executable must sit in the application base directory; the path is a direct
                // concatenation.
                string appPath = AppDirectory + @"EKMS.exe";
                // BuildArgumentList is called here on the worker thread. An empty result from a
                // missing task or protocol is still passed on.
                string args = BuildArgumentList();
                log.DebugFormat("Arguments for EKMS process: {0}", args);

                processEkms = GetProcessToSendReceiveKey(appPath, args);

                // Handlers are attached before Start, and the asynchronous reads begin only after
                // Start, as Process requires for redirected streams.
                processEkms.OutputDataReceived += Ekms_OutputDataReceived;
                processEkms.ErrorDataReceived += Ekms_ErrorDataReceived;
                processEkms.Start();
                processEkms.BeginOutputReadLine();
                processEkms.BeginErrorReadLine();
            }
            catch (Exception ex)
            {
                // Logged, then reported to the user through the dispatcher, since ListboxResults
                // must be changed on the UI thread.
                log.Debug(ex);
                // Posting the sentinel here covers both a failed argument build and a failed
                // process start.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ListboxResults.Add(ex.Message);
                    ListboxResults.Add("EKMS Exit");
                }));
            }
        }

        /// <summary>
        /// Checks every 2000 ms whether the newest results line equals "EKMS Exit". After a normal
        /// start, only the child's own output can produce that line. If CancelEkms has emptied the
        /// list, indexing count-1 throws, the catch ends the loop, and no summary is written.
        /// </summary>
        private async Task PutTaskDelay()
        {
            try
            {
                // Token to cancel the delay if the user cancels the process
                CancellationTokenSource cts = new CancellationTokenSource();
                int count = 0;

                bool done = false;
                while(!done)
                {
                    // The token is created locally and not exposed, so this delay always runs its
                    // full two seconds.
                    await Task.Delay(2000, cts.Token);
                    count = ListboxResults.Count;
                    // Exact, case-sensitive match on the last line only, so an exit line followed
                    // by any later output is not seen as the end.
                    if (ListboxResults[count-1].Equals("EKMS Exit"))
                    {
                        // Releases the process and re-enables the form on the UI thread, where the
                        // await resumes.
                        cts.Dispose();
                        processEkms.Dispose();
                        processEkms = null;
                        CanExecute = true;
                        done = true;
                    }
                }

                // Put the results into a summary file
                if (OutputResults != "")
                {
                    // OutputResults returns only a file name, so the summary goes to FileDirectory
                    // plus that name. Tasks that leave OutputResults empty write no summary.
                    StreamWriter sr = new StreamWriter(FileDirectory + OutputResults);
                    // All result lines are joined with newlines into one write, so the file
                    // mirrors the list at the moment the exit line was seen.
                    sr.WriteLine(string.Join(Environment.NewLine, ListboxResults));
                    sr.Close();
                }
            }
            catch(Exception ex)
            {
                // Failures in polling or writing the summary are only logged, and CanExecute stays
                // false if the exit line was never reached.
                log.Debug(ex);
            }
        }

        private delegate void UpdateLabelTextDelegate(string text);

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Shown modally by creating the view directly, not through dlgService.
        /// </summary>
        private void AboutBox()
        {
            var dlg = new AboutBoxView();
            var vm = new AboutBoxViewModel();
            dlg.DataContext = vm;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Goes through the MvvmDialogs service, with this view model as the owner.
        /// </summary>
        private void HelpBox()
        {
            var vm = new HelpViewModel(dlgService);
            dlgService.ShowDialog<HelpView>(this, vm);

        }

        /// <summary>
        /// Lets the user pick several files and splits each one. The folder of the first selection
        /// is remembered for next time, and CanExecute is restored even when the dialog is
        /// cancelled.
        /// </summary>
        private void BinaryFileSplitter()
        {
            ClearMainForm();

            CanExecute = false;

            CommandManager.InvalidateRequerySuggested();
            UIServices.SetBusyState();

            // The filter offers .txt and .bin* files; each file is classified separately by
            // content below.
            var fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = true;
            fileDialog.InitialDirectory = CtsDirectory;
            fileDialog.Filter = "Text file (*.txt)|*.txt|Key file (*.bin*)|*.bin*";
            fileDialog.Title = "Open Text Parsed or Bin File";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // With multiselect, FileName is the first selected file, so its folder becomes the
                // remembered CtsDirectory.
                var fileLocation = new FileInfo(fileDialog.FileName);
                CtsDirectory = fileLocation.DirectoryName;

                // Actions to perform if the user presses OK

                Models.BinaryFileSplitter splitter = new Models.BinaryFileSplitter();
                // Completion and error events report per file: done adds a results line, and error
                // shows a message box.
                splitter.BinaryFileSplitterDoneEvent += splitter_BinaryFileSplitterDoneEvent;
                splitter.BinaryFileSplitterErrorEvent += splitter_BinaryFileSplitterErrorEvent;

                foreach (string filename in fileDialog.FileNames)
                {
                    // FileHelper.isBinary decides which splitter each file goes to, regardless of
                    // the filter the file was picked with.
                    if (FileHelper.isBinary(filename))
                        splitter.BinarySplitter(filename);
                    else
                        splitter.TextSplitter(filename);
                }
            }

            // Reached whether or not files were chosen.
            CanExecute = true;
        }

        /// <summary>
        /// Same flow as BinaryFileSplitter but with no filter: every selected file goes to
        /// Models.Zeroize, and the first file's folder is remembered.
        /// </summary>
        private void Zeroize()
        {
            ClearMainForm();

            CanExecute = false;

            CommandManager.InvalidateRequerySuggested();
            UIServices.SetBusyState();

            var fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = true;
            fileDialog.InitialDirectory = ZeroizeDirectory;

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                var fileLocation = new FileInfo(fileDialog.FileName);
                ZeroizeDirectory = fileLocation.DirectoryName;

                // Actions to perform if the user presses OK
                Models.Zeroize zero = new Models.Zeroize();
                zero.ZeroizeDoneEvent += zeroize_ZeroizeDoneEvent;
                zero.ZeroizeErrorEvent += zeroize_ZeroizeErrorEvent;

                foreach (string filename in fileDialog.FileNames)
                {
                    // Files are handled one after another; results arrive through the done and
                    // error handlers.
                    zero.ZeroizeFile(filename);
                }
            }

            CanExecute = true;
        }


        /// <summary>
        /// Returns true only when both input files exist and every tag record is sorted. Early
        /// returns before the busy section leave CanExecute unchanged, which ParseResultsTag relies
        /// on since it restores the flag itself.
        /// </summary>
        private bool ParseTag()
        {
            // Clear the collections
            try
            {
                // Cleared before any check, so every failure path leaves all six collections
                // empty.
                _addiTags.Clear();
                _fciTags.Clear();
                _jmpsTags.Clear();
                _ds100Tags.Clear();
                _midsTags.Clear();
                _jtrsTags.Clear();

                if (SelectedTagType == null)
                    return false;

                // Needs a tag type name and both file names. The serial port name is read from the
                // field, and the parsed name through the property.
                if (SelectedTagType.Name.Equals("") || (outputSerialPortFile == "") || (OutputParsedFile == ""))
                {
                    eWinForms.MessageBox.Show("Missing tagtype, serial port file or parsed file", "No Tag Parsing",
                                    eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                    return false;
                }

                // Both paths join FileDirectory and a bare name with plain concatenation.
                var binaryFileName = FileDirectory + outputSerialPortFile;
                if (!File.Exists(binaryFileName))
                {
                    eWinForms.MessageBox.Show("File was not found: " + outputSerialPortFile, "File Does Not Exist",
                        eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                    return false;
                }

                var parsedFileName = FileDirectory + OutputParsedFile;
                if (!File.Exists(parsedFileName))
                {
                    eWinForms.MessageBox.Show("Parsed file not found which is needed for tag parsing: ", "File Does Not Exist",
                        eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                    return false;
                }

                // From here on, every path, including the catch, sets CanExecute back to true
                // before returning.
                CanExecute = false;

                CommandManager.InvalidateRequerySuggested();
                UIServices.SetBusyState();

                // Parser events report completion with a results line and errors with a message
                // box.
                var parser = new Models.TagParser();
                parser.TagParserDoneEvent += parse_TagParserDoneEvent;
                parser.TagParserErrorEvent += parse_TagParserErrorEvent;

                // Add the tags to a collection for parsing
                foreach (var tagRecord in parser.TagParsing(binaryFileName, parsedFileName, SelectedTagType))
                {
                    // Create a collection for each tag
                    switch(tagRecord.TType)
                    {
                        // Records whose type is none go to the FCI collection. A record whose
                        // class does not match its type fails the cast, and the catch returns
                        // false.
                        case Models.TagParser.TagType.none:
                            _fciTags.Add((FciTag)tagRecord);
                            break;
                        case Models.TagParser.TagType.addi:
                            _addiTags.Add((AddiTag)tagRecord);
                            break;
                        case Models.TagParser.TagType.ds100:
                            _ds100Tags.Add((Ds100Tag)tagRecord);
                            break;
                        case Models.TagParser.TagType.jtrs:
                            _jtrsTags.Add((JtrsTag)tagRecord);
                            break;
                        case Models.TagParser.TagType.mids:
                            _midsTags.Add((MidsTag)tagRecord);
                            break;
                        case Models.TagParser.TagType.jmps:
                            _jmpsTags.Add((JmpsTag)tagRecord);
                            break;
                    }
                }    
            }
            catch(Exception ex)
            {
                // Any parser or cast failure ends the parse with false; the collections may then
                // be partly filled.
                log.Debug(ex);
                CanExecute = true;
                return false;
            }

            CanExecute = true;
            return true;
        }

        /// <summary>
        /// Runs ParseTag and opens its results in a separate, non-modal window. It stops early if
        /// the parse fails.
        /// </summary>
        private void ParseResultsTag()
        {
            ClearMainForm();

            CanExecute = false;

            CommandManager.InvalidateRequerySuggested();
            UIServices.SetBusyState();

            // ParseTag shows its own message boxes, so a failure here only restores CanExecute.
            if (!ParseTag())
            {
                CanExecute = true;
                return;
            }

            try
            {
                ParseResultView dlg = new ParseResultView();
                // The view model receives the six collections themselves, in the order FCI, JMPS,
                // DS100, MIDS, JTRS, ADDI.
                ParseResultsViewModel vm = new ParseResultsViewModel(_fciTags, _jmpsTags, _ds100Tags, _midsTags,
                                                                    _jtrsTags, _addiTags);
                dlg.DataContext = vm;
                dlg.Show();
            }
            catch(Exception ex)
            {
                log.Debug(ex);
            }

            CanExecute = true;
        }

        /// <summary>
        /// Advances a "__n" counter in the output names when the current parsed file already
        /// exists, so a run does not overwrite earlier results. For example, with KpuParsed.txt
        /// present, the names become KpuParsed__0.txt and KpuKeySeg__0.bin. With KpuParsed__0.txt
        /// present, they become KpuParsed__1.txt and so on.
        /// </summary>
        private void AdjustFileNames()
        {
            int count = 0;   // will be appended to filenames with __n.XXX convention

            // With no parsed file name there is no counter to base the others on, so nothing is
            // renamed.
            if (OutputParsedFile == "") return;

            string name = FileDirectory + OutputParsedFile;
            // Only an existing parsed file triggers renaming; if the last run produced none, the
            // same names are reused.
            if (!File.Exists(name))
                return;

            // Searches the full path. An index of 0 is excluded, so only a marker after the first
            // character counts.
            int index = name.LastIndexOf("__");
            if (index > 0)
            {
                // Get the digits that follow the found string
                string s = name.Substring(index + 2);

                // Keeps the leading digits after the marker: "3.txt" gives "3", so count becomes
                // 4. If no digits follow, TryParse fails and sets count to 0.
                var parsed = new string(s.TakeWhile(char.IsDigit).ToArray());
                if (int.TryParse(parsed, out count))
                    count += 1;
                name.Remove(index);
            }

            // The same counter is used for every file; parsed output uses .txt and the binary
            // outputs use .bin.
            string parsedBase = "__" + count + ".txt";
            string binBase = "__" + count + ".bin";

            // First the Parsed name
            name = OutputParsedFile;
            index = name.LastIndexOf("__");
            // A name that already has a marker keeps everything before its last "__"; otherwise
            // the extension is dropped first. For example, "KpuParsed.txt" becomes "KpuParsed" +
            // "__0.txt".
            if (index > 0)
            {
                OutputParsedFile = name.Remove(index) + parsedBase;
            }
            else
            {
                // end > 0 keeps a name that starts with a dot, such as ".txt", whole before the
                // suffix is added.
                int end = name.LastIndexOf('.');
                if (end > 0)
                    name = name.Remove(end);
                OutputParsedFile = name + parsedBase;
            }

            // Next the Key Seg name
            if (!OutputKeySegFile.Equals(""))
            {
                // Same rewrite as the parsed name, applied only when a key-segment name is set;
                // for example, "KpuKeySeg.bin" becomes "KpuKeySeg__0.bin".
                name = OutputKeySegFile;
                index = name.LastIndexOf("__");
                if (index > 0)
                {
                    OutputKeySegFile = name.Remove(index) + binBase;
                }
                else
                {
                    int end = name.LastIndexOf('.');
                    if (end > 0)
                        name = name.Remove(end);
                    OutputKeySegFile = name + binBase;
                }
            }

            // Next the Key Tag name
            if (!OutputKeyTagFile.Equals(""))
            {
                // Key-tag name, rewritten the same way with the .bin suffix.
                name = OutputKeyTagFile;
                index = name.LastIndexOf("__");
                if (index > 0)
                {
                    OutputKeyTagFile = name.Remove(index) + binBase;
                }
                else
                {
                    int end = name.LastIndexOf('.');
                    if (end > 0)
                        name = name.Remove(end);
                    OutputKeyTagFile = name + binBase;
                }
            }

            // Next the Serial Port name
            if (!OutputSerialPortFile.Equals(""))
            {
                // Serial-port name, rewritten the same way, so ParseTag and ViewSerialPort
                // afterwards look for the numbered file.
                name = OutputSerialPortFile;
                index = name.LastIndexOf("__");
                if (index > 0)
                {
                    OutputSerialPortFile = name.Remove(index) + binBase;
                }
                else
                {
                    int end = name.LastIndexOf('.');
                    if (end > 0)
                        name = name.Remove(end);
                    OutputSerialPortFile = name + binBase;
                }
            }

            // Next the Results name
            if (!OutputResults.Equals(""))
            {
                name = OutputResults;
                index = name.LastIndexOf("__");
                if (index > 0)
                {
                    OutputResults = name.Remove(index) + binBase;
                }
                else
                {
                    int end = name.LastIndexOf('.');
                    if (end > 0)
                        name = name.Remove(end);
                    OutputResults = name + binBase;
                }
            }
        }

        /// <summary>
        /// Stops a running child process. Clearing the list first means the polling loop in
        /// PutTaskDelay fails its next check and exits through its catch.
        /// </summary>
        private void CancelEkms()
        {
            ClearMainForm();

            try
            {
                // With no process running, only the list is cleared and no message is shown.
                if (processEkms != null)
                {
                    // Kill is used only while the process is alive; exceptions from Kill or
                    // Dispose are logged by the catch below.
                    if (!processEkms.HasExited)
                    {
                        processEkms.Kill();
                    }
                    processEkms.Dispose();
                    processEkms = null;
                    // Set here because PutTaskDelay will not reach its own reset once the list has
                    // been cleared.
                    CanExecute = true;
                    eWinForms.MessageBox.Show("Canceled", "Information", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex);
            }

        }

        /// <summary>
        /// Loads a .cmd file written by SaveCmdFile. "::KPUDir:" lines set FileDirectory, "::Tag:"
        /// lines pick the tag type, and any line containing ekms.exe is parsed as options. Other
        /// "::" lines, REM lines and the echo line are skipped.
        /// </summary>
        private void OpenClicked()
        {
            ClearMainForm();

            var fileDialog = new OpenFileDialog();
            // Asked before the dialog is shown, so the current form can be saved before it is
            // replaced.
            SaveQuery();

            fileDialog.Filter = "Cmd files (*.cmd)|*.cmd";
            // Several files can be selected, but only FileName, the first one, is read.
            fileDialog.Multiselect = true;

            if (!string.IsNullOrEmpty(lastOpenedFolder))
                fileDialog.InitialDirectory = lastOpenedFolder;
            else
                fileDialog.InitialDirectory = FileDirectory;
            // A cancelled dialog changes nothing except the unsaved flag reset at the end.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // Everything is cleared first, so options missing from the file stay empty instead
                // of keeping older values.
                ClearForms();
                lastOpenedFolder = Path.GetDirectoryName(fileDialog.FileName);
                currentFileName = fileDialog.FileName;

                // ReadAllLines accepts both "\n" and "\r\n" endings, which matters because
                // SaveCmdFile joins its lines with "\n" only.
                string[] rows = File.ReadAllLines(fileDialog.FileName);                // Use ReadAllLines for the entire file
                foreach (var row in rows)                                              // Go through each element of the opened array
                {
                    if (string.IsNullOrEmpty(row)) continue;
                    if (string.Compare(row, Environment.NewLine) == 0) continue;
                    if (string.Compare(row, "\t") == 0) continue;
                    if (row.Length == 0) continue;

                    // Nine characters is the length of "::KPUDir:". Going through the setter also
                    // saves the directory to user preferences.
                    if (row.StartsWith("::KPUDir:"))
                        FileDirectory = row.Substring(9);
                    else if (row.StartsWith("::Tag:"))
                    {
                        // Six characters is the length of "::Tag:". The trimmed name must exactly
                        // match a TagTypeList entry, or the selection is left unchanged.
                        string s = row.Substring(6);
                        s = s.Trim();
                        foreach (var item in TagTypeList)
                        {
                            if (s.Equals(item.Name.ToString()))
                            {
                                SelectedTagType = item;
                                break;
                            }
                        }
                    }
                    else if (row.StartsWith("::"))
                        continue;
                    else if (row.StartsWith("REM"))
                        continue;
                    else if (row.IndexOf("ekms.exe", 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        ParseOptions(row);
                }
            }

            // Reset even after a cancelled dialog, since the setters called while parsing each
            // mark the form unsaved.
            unsavedData = false;
        }

        /// <summary>
        /// Offers to save pending edits. Yes or No both clear the flag, so the question is asked
        /// only once per set of edits.
        /// </summary>
        private void SaveQuery()
        {
            if (unsavedData)
            {
                if (System.Windows.Forms.MessageBox.Show("The current configuration has not been saved. Do you want to save it?",
                    "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    SaveClicked();
                }
                unsavedData = false;
            }
        }

        /// <summary>
        /// Writes to the current .cmd file, or falls back to Save As while no file is associated.
        /// </summary>
        private void SaveClicked()
        {
            ClearMainForm();

            if ("" == currentFileName)
            {
                SaveAsClicked();
                return;
            }

            SaveCmdFile();
        }

        /// <summary>
        /// A cancelled dialog shows a notice and leaves currentFileName unchanged.
        /// </summary>
        private void SaveAsClicked()
        {
            ClearMainForm();

            var fileDialog = new SaveFileDialog();
            fileDialog.Filter = "Cmd files (*.cmd)|*.cmd";

            if (!string.IsNullOrEmpty(lastOpenedFolder))
                fileDialog.InitialDirectory = lastOpenedFolder;
            else
                fileDialog.InitialDirectory = FileDirectory;

            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                eWinForms.MessageBox.Show("File not selected to save", "Exiting Save", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            currentFileName = fileDialog.FileName;
            SaveCmdFile();
        }

        private void SaveCmdFile()
        {
            string args = BuildArgumentList();
            if ("" == args)
            {
                log.DebugFormat("Arguments for EKMS Cmd File Failed, invalid or missing data");
                return;
            }

            log.DebugFormat("Arguments for EKMS Cmd File: {0}", args);

            // SelectedTask is non-null here, because BuildArgumentList returned text.
            if (ListHelper.TasksEnum.eGetVersion != this.taskItem.TaskId)
            {
                // A substring test on the built text: the baud-rate option is emitted only when
                // the baud-rate field is non-empty.
                if (args.IndexOf(@"-comms.baudrate", 0, StringComparison.CurrentCultureIgnoreCase) == -1)
                {
                    eWinForms.MessageBox.Show("Baud Rate is not specified.",
                                        "Missing Baud Rate", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                    return;
                }
            }

            // Write the data file first
            if (SelectedTagType != null)
                args = "::KPUDir:" + FileDirectory + "\n::Tag:" + SelectedTagType.Name + "\n @echo off\nEkms.exe " + args;
            else
                args = "::KPUDir:" + FileDirectory + "\n @echo off\nEkms.exe " + args;

            // Overwrites the whole file, and the lines are joined with "\n".
            File.WriteAllText(currentFileName, args);

            unsavedData = false;

        }

        /// <summary>
        /// Offers to save first, then shuts the WPF application down.
        /// </summary>
        private void ExitClicked()
        {
            SaveQuery();
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// A trailing backslash is added because output paths are built by appending file names
        /// directly to FileDirectory.
        /// </summary>
        private void BrowseForFileDirectory()
        {
            var folderDialog = new FolderBrowserDialog();
            folderDialog.SelectedPath = FileDirectory;
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                FileDirectory = folderDialog.SelectedPath + @"\";
            }
        }

        /// <summary>
        /// Writes the field directly because the setter ignores empty values. The getter then
        /// reports AppDirectory, and the stored preference is not changed.
        /// </summary>
        private void ClearFileDirectory()
        {
            fileDirectory = string.Empty;
            RaisePropertyChanged(nameof(FileDirectory));
        }

        /// <summary>
        /// Starts in FileDirectory; the chosen full path is kept in the field and shown as its file
        /// name.
        /// </summary>
        private void BrowseFor8727InputFile()
        {
            var ofd = new OpenFileDialog();
            ofd.Filter = "Dat files (*.dat)|*.dat";
            ofd.InitialDirectory = FileDirectory;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                InputFile8727 = ofd.FileName;
            }
        }

        private void Clear8727InputFile()
        {
            InputFile8727 = string.Empty;
        }


        /// <summary>
        /// Unlike the 8727 browser, no initial directory is set; the selected full path is stored.
        /// </summary>
        private void BrowseForKeyInputFile()
        {
            var ofd = new OpenFileDialog();
            ofd.Filter = "Dat files (*.dat)|*.dat";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.InputKeyFile = ofd.FileName;
            }
        }

        private void ClearKeyInputFile()
        {
            InputKeyFile = string.Empty;
        }

        private void BrowseForBFMsgInputFile0()
        {
            var ofd = new OpenFileDialog();
            ofd.Filter = "Dat files (*.dat)|*.dat";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.BFMessageInputFile0 = ofd.FileName;
            }
        }

        private void ClearBFMsgInputFile0()
        {
            BFMessageInputFile0 = string.Empty;
        }

        private void BrowseForBFMsgInputFile1()
        {
            var ofd = new OpenFileDialog();
            ofd.Filter = "Dat files (*.dat)|*.dat";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.BFMessageInputFile1 = ofd.FileName;
            }
        }

        private void ClearBFMsgInputFile1()
        {
            BFMessageInputFile1 = string.Empty;
        }

        /// <summary>
        /// A null selection drops -equip.equipmenttype from the argument list and marks the form
        /// unsaved.
        /// </summary>
        private void ClearEquipmentType()
        {
            this.SelectedEquipment = null;
        }

        /// <summary>
        /// Derives a base prefix from a chosen .bin file by cutting it at the first known marker,
        /// searched in the order keyseg, 8727, serialport, parsed, results. For example,
        /// "Run5_KeySeg__2.bin" gives "Run5_". A name with none of the markers leaves the base
        /// unchanged.
        /// </summary>
        private void BrowseBaseFileName()
        {
            var ofd = new OpenFileDialog();
            ofd.Filter = "Bin files (*.bin)|*.bin";

            if (ofd.ShowDialog() != DialogResult.OK)       // User clicked the cancel button
                return;

            // SafeFileName has no directory part, so the base is only a name prefix.
            string name = ofd.SafeFileName;             // Just the file name itself
            string lower = name.ToLower();
            int index = -1;
            // The search runs on a lower-case copy, but the cut is applied to the original name,
            // so the prefix keeps its case.
            if ((index = lower.IndexOf("keyseg")) < 0)
                if ((index = lower.IndexOf("8727")) < 0)
                    if ((index = lower.IndexOf("serialport")) < 0)
                        if ((index = lower.IndexOf("parsed")) < 0)
                            index = lower.IndexOf("results");

            // A marker at position 0 yields an empty base.
            if (index != -1)
            {
                // Remove everything after the found string in index
                OutputBaseFileName = name.Remove(index);
            }
        }

        /// <summary>
        /// Requires a key-segment name to be set, but then lets the user pick any files in
        /// FileDirectory. Each selected file opens in its own modal viewer, one after another.
        /// </summary>
        private void ViewKeySegs()
        {
            if (string.IsNullOrEmpty(outputKeySegFile))
            {
                eWinForms.MessageBox.Show("File not specified to view.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            // Multiselect allows several segment files to be viewed in sequence.
            var fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = true;
            fileDialog.InitialDirectory = FileDirectory;

            if (fileDialog.ShowDialog() != DialogResult.OK)
                return;

            // Actions to perform if the user presses OK 
            try
            {
                foreach (string filename in fileDialog.FileNames)
                {
                    var vm = new BinaryViewerViewModel(dlgService, filename);
                    dlgService.ShowDialog<BinaryViewer>(this, vm);
                }
            }
            catch(Exception ex)
            {
                log.Debug(ex);
            }
        }

        /// <summary>
        /// Opens the serial-port capture in FileDirectory in the modal binary viewer, after
        /// checking that a name is set and that the file exists.
        /// </summary>
        private void ViewSerialPort()
        {
            if (string.IsNullOrEmpty(outputSerialPortFile))
            {
                eWinForms.MessageBox.Show("File not specified to view.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            string filename = FileDirectory + outputSerialPortFile;
            if (!File.Exists(filename))
            {
                eWinForms.MessageBox.Show("File was not found.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            // Actions to perform if the user presses OK 
            try
            {
                BinaryViewerViewModel vm = new BinaryViewerViewModel(dlgService, filename);
                dlgService.ShowDialog<BinaryViewer>(this, vm);
            }
            catch (Exception ex)
            {
                log.Debug(ex);
            }
        }

        /// <summary>
        /// Rebuilds the four output names from OutputBaseFileName. With base "Run5_", the names
        /// become "Run5_Parsed.txt", "Run5_8727.bin", "Run5_KeySeg.bin" and "Run5_SerialPort.bin".
        /// An empty base gives the bare suffix names.
        /// </summary>
        public void SetBaseFileName(Key key)
        {
            try
            {
                // Clearing first makes the concatenations below start from an empty name instead
                // of appending to the old one.
                this.OutputParsedFile = string.Empty;
                this.OutputKeyTagFile = string.Empty;
                this.OutputKeySegFile = string.Empty;
                this.OutputSerialPortFile = string.Empty;

                this.OutputParsedFile = this.OutputParsedFile + OutputBaseFileName + "Parsed.txt";
                this.OutputKeyTagFile = this.OutputKeyTagFile + OutputBaseFileName + "8727.bin";
                this.OutputKeySegFile = this.OutputKeySegFile + OutputBaseFileName + "KeySeg.bin";
                this.OutputSerialPortFile = this.OutputSerialPortFile + OutputBaseFileName + "SerialPort.bin";
            }
            catch (Exception ex)
            {
                log.Debug(ex);
            }
        }

        /// <summary>
        /// Reads the whole parsed file into memory and shows it in a non-modal text window titled
        /// "Parsed".
        /// </summary>
        private void ViewParsed()
        {
            if (string.IsNullOrEmpty(outputParsedFile))
            {
                eWinForms.MessageBox.Show("File not specified to view.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            string filename = FileDirectory + outputParsedFile;
            if (!File.Exists(filename))
            {
                eWinForms.MessageBox.Show("File was not found.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                // Read errors, such as a locked file, are caught and logged, and no window opens.
                var text = File.ReadAllText(filename);
                TextView dlg = new TextView();
                TextViewModel vm = new TextViewModel("Parsed", text);
                dlg.DataContext = vm;
                dlg.Show();
            }
            catch (Exception ex)
            {
                log.Debug(ex);
            }
        }

        /// <summary>
        /// Opens the results file in the binary viewer, after checking that a name is set and that
        /// the file exists in FileDirectory.
        /// </summary>
        private void ViewResults()
        {
            if (string.IsNullOrEmpty(outputResults))
            {
                eWinForms.MessageBox.Show("File not specified to view.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            string filename = FileDirectory + outputResults;
            if (!File.Exists(filename))
            {
                eWinForms.MessageBox.Show("File was not found.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            // Actions to perform if the user presses OK 
            try
            {
                BinaryViewerViewModel vm = new BinaryViewerViewModel(dlgService, filename);
                dlgService.ShowDialog<BinaryViewer>(this, vm);
            }
            catch (Exception ex)
            {
                log.Debug(ex);
            }
        }

        /// <summary>
        /// Opens the key-tag file in FileDirectory in the binary viewer, with the same checks as
        /// the other viewers.
        /// </summary>
        private void ViewKeyTags()
        {
            if (string.IsNullOrEmpty(outputKeyTagFile))
            {
                eWinForms.MessageBox.Show("File not specified to view.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            string filename = FileDirectory + outputKeyTagFile;
            if (!File.Exists(filename))
            {
                eWinForms.MessageBox.Show("File was not found.", "File Does Not Exist", eWinForms.MessageBoxButtons.OK, eWinForms.MessageBoxIcon.Exclamation);
                return;
            }

            // Actions to perform if the user presses OK 
            try
            {
                BinaryViewerViewModel vm = new BinaryViewerViewModel(dlgService, filename);
                dlgService.ShowDialog<BinaryViewer>(this, vm);
            }
            catch (Exception ex)
            {
                log.Debug(ex);
            }
        }

        private void ViewCTS153Help()
        {
        }

        /// <summary>
        /// Checks whether ZenleVoConfig is running, if it is, the app can't run
        /// </summary>
        /// <returns></returns>
        private bool IsZenleVoConfigRunning()
        {
            bool isRunning = false;

            // GetProcessesByName matches the process name without the .exe extension; any match at
            // all counts as running.
            Process[] processes = Process.GetProcessesByName("ZenleVoConfig");
            if (processes.Length > 0)
                isRunning = true;

            return isRunning;
        }

        /// <summary>
        /// Standard-error lines are handled like output lines: logged, then appended to the results
        /// list on the UI thread. A null Data value marks the end of the stream and is skipped.
        /// </summary>
        private void Ekms_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if ((e.Data != null) && (!string.IsNullOrEmpty(e.Data)))
            {
                log.DebugFormat("Error Received: {0}", e.Data);
                try
                {
                    // BeginInvoke queues the append on the UI thread and returns at once, so the
                    // reader thread is not blocked.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ListboxResults.Add(e.Data);
                    }));
                }
                catch (Exception ex)
                {
                    log.Debug(ex);
                }
            }
        }

        //
        // This occurs in a separate thread, so we need to invoke the added string back into the other thread that
        // has used this control
        //
        private void Ekms_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if ((e.Data != null) && (!string.IsNullOrEmpty(e.Data)))
            {
                log.DebugFormat("Data Received: {0}", e.Data);
                try
                {
                    // The lambda captures the event args, so each queued append adds the line it
                    // was raised for.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ListboxResults.Add(e.Data);
                        // Pumps pending WinForms messages, then asks WPF to re-query command
                        // states such as ExecuteCmd.
                        System.Windows.Forms.Application.DoEvents();
                        CommandManager.InvalidateRequerySuggested();
                    }));
                }
                catch (Exception ex)
                {
                    log.Debug(ex);
                }
            }
        }

        /// <summary>
        /// Parses one option line from a .cmd file into the form. Quoted values keep their spaces:
        /// for "Ekms.exe -files.keyfile \"C:\My Keys\k.dat\"", the quoted text becomes
        /// "C:\My\0Keys\k.dat" before splitting, and the \0 is turned back into a space afterwards.
        /// Unknown -proto, -tasks or top-level options stop parsing.
        /// </summary>
        private void ParseOptions(string options)
        {
            try
            {
                string arg = string.Empty;
                string value = string.Empty;
                // Splitting on quote characters puts the quoted contents at the odd indexes, for
                // example ["Ekms.exe -x ", "a b", " -y"].
                var quotes = options.Split('"');
                string temp = options;
                bool hasQuotes = false;

                var stringsInQuotes = quotes.Where((item, index) => index % 2 != 0).ToArray();

                // Quote handling runs only when the line has at least one quoted section.
                if (stringsInQuotes.Length > 0)
                {
                    hasQuotes = true;
                    foreach (string item in stringsInQuotes)
                    {
                        // Spaces inside each quoted value become NUL characters, so the space
                        // split below keeps the value as one token.
                        temp = temp.Replace(item, item.Replace(' ', '\0'));
                    }
                }

                var words = temp.Split(' ');
                // Empty tokens from repeated spaces are dropped; BuildArgumentList writes two
                // spaces after -files.outputSerialPortFile.
                words = words.Where(x => !string.IsNullOrEmpty(x)).ToArray();

                // Return the filenames to their original state prior to removing spaces
                if (hasQuotes)
                {
                    for (int x = 0; x < words.Length; x++)
                    {
                        string s = words[x];
                        // Only tokens that begin with a quote are restored; the surrounding quotes
                        // are trimmed and the NULs turned back into spaces.
                        if (s.StartsWith("\""))
                        {
                            s = s.TrimStart('\"');
                            s = s.TrimEnd('\"');
                            s = s.Replace('\0', ' ');
                            words[x] = s;
                        }
                    }
                }

                bool validArg = true;
                // Starts at 1 to skip the executable token. Each option reads the next token as
                // its value, and x++ inside the branch steps over that value.
                for (int x = 1; x < words.Length; x++)
                {
                    arg = words[x];
                    if (x < words.Length - 1)
                        value = words[x + 1];

                    // Option names are compared case-insensitively, so "-PROTO" also matches.
                    if (0 == string.Compare(arg, "-proto", true))
                    {
                        validArg = false;
                        foreach (var item in this.ProtocolList)
                        {
                            // Protocols are matched by Alias, case-insensitively; the alias is the
                            // text BuildArgumentList writes after -proto.
                            if (0 == string.Compare(item.Alias, value, true))
                            {
                                this.SelectedProtocol = item;
                                validArg = true;
                                break;
                            }
                        }

                        // An unknown protocol stops the whole line, so later options are not
                        // applied.
                        if (!validArg)
                        {
                            ListboxResults.Add(string.Format("Unknown argument found parsing file: {0} {1}", arg, value));
                            return;
                        }

                        x++;
                    }
                    else if (0 == string.Compare(arg, "-tasks", true))
                    {
                        // Assigning SelectedTask runs its full reset: the results list is cleared,
                        // tabs are set, defaults are filled, and forms for disabled tabs are
                        // emptied. BuildArgumentList writes -tasks first, so values read after it
                        // are not overwritten.
                        validArg = false;
                        foreach (var item in this.TaskList)
                        {
                            if (0 == string.Compare(item.Alias, value, true))
                            {
                                this.SelectedTask = item;
                                validArg = true;
                                break;
                            }
                        }

                        if (!validArg)
                        {
                            ListboxResults.Add(string.Format("Unknown argument found parsing file: {0} {1}", arg, value));
                            return;
                        }

                        x++;
                    }
                    else if (arg.StartsWith(@"-files"))
                    {
                        // Seven characters is the length of "-files.", so "-files.keyfile" leaves
                        // "keyfile". A bare "-files" with no dot throws here, and the outer catch
                        // ends the parse.
                        arg = arg.Substring(7);
                        // options to parse next
                        // filename           //defaults?
                        // apppath
                        if (0 == string.Compare(arg, "filename", true))
                            sendFileName = value;
                        else if (0 == string.Compare(arg, "apppath", true))
                            appPath = value;
                        else if (0 == string.Compare(arg, "8727inputfile", true))
                        {
                            try
                            {
                                // A bare file name is reported as not a path but is still stored.
                                // Invalid path characters make GetDirectoryName throw, and that is
                                // reported without stopping the parse.
                                if (string.IsNullOrEmpty(Path.GetDirectoryName(value)))
                                {
                                    ListboxResults.Add(string.Format("8727 Input File is not a path: {0}", value));
                                }
                                // The 8727 input keeps the full parsed path, while the output-file
                                // options just below keep only the file name, relying on
                                // "::KPUDir:" for their folder.
                                InputFile8727 = value;
                            }
                            catch (Exception ex)
                            {
                                ListboxResults.Add(string.Format("Error with 8727 Input File value: {0}", value));
                                log.Debug(ex);
                            }
                        }
                        else if (0 == string.Compare(arg, "outputParsedfile", true))
                            OutputParsedFile = Path.GetFileName(value);
                        else if (0 == string.Compare(arg, "outputKeySegFile", true))
                            OutputKeySegFile = Path.GetFileName(value);
                        else if (0 == string.Compare(arg, "outputKeyTagFile", true))
                            OutputKeyTagFile = Path.GetFileName(value);
                        else if (0 == string.Compare(arg, "outputSerialPortFile", true))
                            OutputSerialPortFile = Path.GetFileName(value);
                        else if (0 == string.Compare(arg, "keyfile", true))
                        {
                            // The key file follows the same rule as the 8727 input: a warning for
                            // a bare name, storage in either case.
                            try
                            {
                                if (string.IsNullOrEmpty(Path.GetDirectoryName(value)))
                                {
                                    ListboxResults.Add(string.Format("Key File is not a path: {0}", value));
                                }
                                InputKeyFile = value;
                            }
                            catch (Exception ex)
                            {
                                ListboxResults.Add(string.Format("Error with Key File value: {0}", value));
                                log.Debug(ex);
                            }
                        }
                        else if (0 == string.Compare(arg, "bfmessagefile0", true))
                        {
                            try
                            {
                                if (string.IsNullOrEmpty(Path.GetDirectoryName(value)))
                                {
                                    ListboxResults.Add(string.Format("Benign Fill Message File 0 is not a path: {0}", value));
                                }
                                BFMessageInputFile0 = value;
                            }
                            catch (Exception ex)
                            {
                                ListboxResults.Add(string.Format("Error with Benign Fill Message File 0 value: {0}", value));
                                log.Debug(ex);
                            }
                        }
                        else if (0 == string.Compare(arg, "bfmessagefile1", true))
                        {
                            try
                            {
                                if (string.IsNullOrEmpty(Path.GetDirectoryName(value)))
                                {
                                    ListboxResults.Add(string.Format("Benign Fill Message File 1 is not a path: {0}", value));
                                }
                                BFMessageInputFile1 = value;
                            }
                            catch (Exception ex)
                            {
                                ListboxResults.Add(string.Format("Error with Benign Fill Message File 1 value: {0}", value));
                                log.Debug(ex);
                            }
                        }
                        else
                            ListboxResults.Add(string.Format("Unknown argument: {0}: {1}", arg, value));
                        // The value token is skipped even for an unknown sub-option, so a mistyped
                        // name does not shift the remaining options.
                        x++;
                    }
                    else if (arg.StartsWith(@"-comms"))
                    {
                        // "-comms." is also seven characters long, so the sub-option name starts
                        // right after the dot.
                        arg = arg.Substring(7);
                        // options to parse next
                        // comms.wakeup
                        // comms.secondaryaddress
                        // comms.baudrate
                        // comms.t1timer
                        // comms.t2timer
                        // comms.connectionretries
                        // comms.t70seconds         //We don't use
                        // comms.strstationid
                        // comms.recordrxserialprottofile        // Bin file

                        if (0 == string.Compare(arg, "wakeup", true))
                        {
                            // Any non-zero integer turns wakeup on; text that is not a number
                            // turns it off instead of being reported.
                            int wake = 0;
                            if (int.TryParse(value, out wake))
                            {
                                if (0 == wake)
                                    CommsWakeup = false;
                                else
                                    CommsWakeup = true;
                            }
                            else
                                CommsWakeup = false;
                        }
                        else if (0 == string.Compare(arg, "secondaryaddress", true))
                        {
                            // Out-of-range numbers such as 300 are dropped silently; only text
                            // that is not a number is reported.
                            int addr = 0;
                            if (int.TryParse(value, out addr))
                            {
                                if (addr >=0 && addr <= 255)
                                    CommsSecondaryAddress = value;
                            }
                            else
                            {
                                ListboxResults.Add(string.Format("Invalid Secondary Address specified: {0}", value));
                            }
                        }
                        else if (0 == string.Compare(arg, "baudrate", true))
                        {
                            // Only integer text is accepted, and the text itself is kept as
                            // written, so "09600" stays "09600".
                            int baud = 0;
                            if (int.TryParse(value, out baud))
                                CommsBaudRate = value;
                        }
                        else if (0 == string.Compare(arg, "t1timer", true))
                        {
                            int timer = 0;
                            if (int.TryParse(value, out timer))
                                CommsTimer1 = value;
                        }
                        else if (0 == string.Compare(arg, "t2timer", true))
                        {
                            int timer = 0;
                            if (int.TryParse(value, out timer))
                                CommsTimer2 = value;
                        }
                        else if (0 == string.Compare(arg, "connectionretries", true))
                        {
                            // Retries follow the same rule as the baud rate: integer text only,
                            // stored as written.
                            int retries = 0;
                            if (int.TryParse(value, out retries))
                                CommsConnectionRetries = value;
                        }
                        else if (0 == string.Compare(arg, "strstationid", true))
                            CommsStationId = value;
                        else if (0 == string.Compare(arg, "recordrxserialprottofile", true))
                        {
                        }
                        else if (0 == string.Compare(arg, "resend102", true))
                        {
                            // Resend uses the same mapping as wakeup: non-zero means true, and
                            // anything else means false.
                            int resend = 0;
                            if (int.TryParse(value, out resend))
                            {
                                if (0 == resend)
                                    CommsResend102 = false;
                                else
                                    CommsResend102 = true;
                            }
                            else
                                CommsResend102 = false;
                        }
                        else
                            ListboxResults.Add(string.Format("Unknown argument: {0}: {1}", arg, value));

                        // Skips the value token, matching how every comms sub-option is written.
                        x++;
                    }
                    else if (arg.StartsWith(@"-dstag"))
                    {
                        // "-dstag." is seven characters long; the DS100 tag values are stored as
                        // given, with no checks.
                        arg = arg.Substring(7);
                        //options to parse next
                        //arg = dstag.shorttitle
                        //arg = dstag.edition
                        //arg = dstag.textid
                        //arg = dstag.keyuse
                        //arg = dstag.classification
                        //arg = dstag.registernumber
                        //arg = dstag.startsegment
                        //arg = dstag.totalsegments
                        //arg = dstag.trkekid
                        if (0 == string.Compare(arg, "shorttitle", true))
                            ShortTitle = value;
                        else if (0 == string.Compare(arg, "edition", true))
                            Edition = value;
                        else if (0 == string.Compare(arg, "textid", true))
                            TextID = value;
                        else if (0 == string.Compare(arg, "keyuse", true))
                            KeyUse = value;
                        else if (0 == string.Compare(arg, "classification", true))
                            DS100Class = value;
                        else if (0 == string.Compare(arg, "registernumber", true))
                            RegNo = value;
                        else if (0 == string.Compare(arg, "startsegment", true))
                            StartSegment = value;
                        else if (0 == string.Compare(arg, "totalsegments", true))
                            TotalSegments = value;
                        else if (0 == string.Compare(arg, "trkekid", true))
                            TrKEKID = value;
                        else
                            ListboxResults.Add(string.Format("Unknown argument: {0}: {1}", arg, value));
                        x++;
                    }
                    else if (arg.StartsWith(@"-t3tag"))
                    {
                        // "-t3tag." is seven characters long; only the day, month and year parts
                        // are range-checked.
                        arg = arg.Substring(7);
                        //options to parse next
                        //t3tag.suffix
                        //t3tag.datatype
                        //t3tag.keytype
                        //t3tag.effectiveday
                        //t3tag.effectivemonth
                        //t3tag.effectiveyear
                        //t3tag.expirationday
                        //t3tag.expirationmonth
                        //t3tag.expirationyear
                        //t3tag.keysource
                        //t3tag.decryptlocation
                        if (0 == string.Compare(arg, "suffix", true))
                            Suffix = value;
                        else if (0 == string.Compare(arg, "datatype", true))
                            DataType = value;
                        else if (0 == string.Compare(arg, "keytype", true))
                            KeyType = value;
                        else if (0 == string.Compare(arg, "effectiveday", true))
                        {
                            int day = 0;
                            if (int.TryParse(value, out day))
                            {
                                // 0 is accepted alongside 1 through 31; months use 0 through 12
                                // and years 1900 through 2200. Out-of-range numbers are dropped
                                // silently, and only text that is not a number is reported.
                                if (day >= 0 && day <= 31)
                                    EffectiveDay = value;
                            }
                            else
                                ListboxResults.Add(string.Format("Invalid Effective Day specified: {0}", value));
                        }
                        else if (0 == string.Compare(arg, "effectivemonth", true))
                        {
                            int mo = 0;
                            if (int.TryParse(value, out mo))
                            {
                                if (mo >= 0 && mo <= 12)
                                    EffectiveMonth = value;
                            }
                            else
                                ListboxResults.Add(string.Format("Invalid Effective Month specified: {0}", value));
                        }
                        else if (0 == string.Compare(arg, "effectiveyear", true))
                        {
                            int year = 0;
                            if (int.TryParse(value, out year))
                            {
                                if (year >= 1900 && year <= 2200)
                                    EffectiveYear = value;
                            }
                            else
                                ListboxResults.Add(string.Format("Invalid Effective Year specified: {0}", value));
                        }
                        else if (0 == string.Compare(arg, "expirationday", true))
                        {
                            int day = 0;
                            if (int.TryParse(value, out day))
                            {
                                if (day >= 0 && day <= 31)
                                    ExpirationDay = value;
                            }
                            else
                                ListboxResults.Add(string.Format("Invalid Expiration Day specified: {0}", value));
                        }
                        else if (0 == string.Compare(arg, "expirationmonth", true))
                        {
                            int mo = 0;
                            if (int.TryParse(value, out mo))
                            {
                                if (mo >= 0 && mo <= 12)
                                    ExpirationMonth = value;
                            }
                            else
                                ListboxResults.Add(string.Format("Invalid Expiration Month specified: {0}", value));
                        }
                        else if (0 == string.Compare(arg, "expirationyear", true))
                        {
                            int year = 0;
                            if (int.TryParse(value, out year))
                            {
                                if (year >= 1900 && year <= 2200)
                                    ExpirationYear = value;
                            }
                            else
                                ListboxResults.Add(string.Format("Invalid Expiration Year specified: {0}", value));
                        }
                        else if (0 == string.Compare(arg, "keysource", true))
                            KeySource = value;
                        else if (0 == string.Compare(arg, "decryptionlocation", true))
                            DecryptLocation = value;
                        else
                            ListboxResults.Add(string.Format("Unknown argument: {0}: {1}", arg, value));
                        x++;
                    }
                    else if (arg.StartsWith(@"-plats"))
                    {
                        // "-plats." is seven characters long. The suffix option is stored as the
                        // PlatformBussed flag, not as text.
                        arg = arg.Substring(7);
                        //options to parse next
                        //plats.suffix  1 ?
                        //plats.datatype // FDUS
                        //plats.decryptionlocation  //IKEYS
                        if (0 == string.Compare(arg, "suffix", true))
                        {
                            // Non-zero means bussed. BuildArgumentList writes back only
                            // "-plats.suffix 1", so a false value produces no option.
                            int suffix = 0;
                            if (int.TryParse(value, out suffix))
                            {
                                if (0 == suffix)
                                    PlatformBussed = false;
                                else
                                    PlatformBussed = true;
                            }
                            else
                                PlatformBussed = false;
                        }
                        else if (0 == string.Compare(arg, "datatype", true))
                            PlatformDataType = value;
                        else if (0 == string.Compare(arg, "decryptionlocation", true))
                            PlatformDecryptionLocation = value;
                        else
                            ListboxResults.Add(string.Format("Unknown argument: {0}: {1}", arg, value));
                        x++;
                    }
                    else if (arg.StartsWith(@"-equip"))
                    {
                        // "-equip." is seven characters long; the sub-options set the fields and
                        // selection that BuildArgumentList writes back under -equip.
                        arg = arg.Substring(7);
                        //options to parse next
                        //equip.busaddress
                        //equip.equipmenttype
                        //equip.distribution
                        if (0 == string.Compare(arg, "busaddress", true))
                        {
                            // Accepts integers from 0 through 255; out-of-range numbers are
                            // dropped silently.
                            int bus = 0;
                            if (int.TryParse(value, out bus))
                            {
                                if (bus >= 0 && bus <= 255)
                                    EquipmentBusAddress = value;
                            }
                            else
                                ListboxResults.Add(string.Format("Invalid Equipement Buss Address specified: {0}", value));
                        }
                        else if (0 == string.Compare(arg, "equipmenttype", true))
                        {
                            foreach (var ea in this.EquipmentList)
                            {
                                // Compared with EquipmentId's text form, the same form
                                // BuildArgumentList writes. With no match, the selection stays as
                                // it was and nothing is reported.
                                if (0 == string.Compare(ea.EquipmentId.ToString(), value, true))
                                {
                                    this.SelectedEquipment = ea;
                                    break;
                                }
                            }
                        }
                        else if (0 == string.Compare(arg, "distribution", true))
                            EquipmentDistribution = value;
                        else if (0 == string.Compare(arg, "equipmentname", true))
                            EquipmentName = value;
                        else
                            ListboxResults.Add(string.Format("Unknown argument: {0}: {1}", arg, value));
                        x++;
                    }
                    else
                    {
                        // An unrecognised top-level option ends the parse, leaving later options
                        // unapplied.
                        ListboxResults.Add(string.Format("Error: Unknown argument: {0} {1}", arg, value));
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception also ends the parse; values already applied stay in the
                // form.
                log.Debug(ex);
            }
        }

        /// <summary>
        /// Builds the option text in the fixed order tasks, proto, comms, files, dstag, t3tag,
        /// equip, plats. Each option is added only when its field is non-empty or its flag is set.
        /// Quoting goes through CheckIfQuotesNeeded. An empty return means a message box has
        /// already been shown.
        /// </summary>
        private string BuildArgumentList(bool forCmdFile = false)
        {
            string config = string.Empty;

            // Both Execute and SaveCmdFile depend on this check; saving treats the empty result as
            // a failure.
            if (SelectedTask == null)
            {
                System.Windows.Forms.MessageBox.Show("Task not selected", "Exiting", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return string.Empty;
            }

            // -tasks comes first so that ParseOptions applies the task reset before any other
            // value is read back.
            config = string.Format("-tasks {0} ", SelectedTask.Alias);

            // The version task gets only "-tasks <alias> ", with a trailing space.
            if (SelectedTask.TaskId == ListHelper.TasksEnum.eGetVersion)
                return config;

            if (SelectedProtocol == null)
            {
                System.Windows.Forms.MessageBox.Show("Protocol not selected", "Exiting", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return string.Empty;
            }

            // Every fragment ends with a space so the next one can be appended directly.
            config += string.Format("-proto {0} ", SelectedProtocol.Alias);

            // The field decides whether the option is emitted, and the property supplies the same
            // trimmed text.
            if (!string.IsNullOrEmpty(commBaudRate))
                config += string.Format("-comms.baudrate {0} ", CheckIfQuotesNeeded(CommsBaudRate));
            
            // Boolean options carry an explicit 1 because ParseOptions always reads a value token
            // after each option.
            if (CommsWakeup)
                config += @"-comms.wakeup 1 ";

            if (!string.IsNullOrEmpty(commTimer1))
                config += string.Format("-comms.t1timer {0} ", CheckIfQuotesNeeded(CommsTimer1));
            
            if (!string.IsNullOrEmpty(commTimer2))
                config += string.Format("-comms.t2timer {0} ", CheckIfQuotesNeeded(CommsTimer2));

            if (!string.IsNullOrEmpty(commSecondaryAddress))
                config += string.Format("-comms.secondaryaddress {0} ", CheckIfQuotesNeeded(CommsSecondaryAddress));

            if (!string.IsNullOrEmpty(commConnectionRetries))
                config += string.Format("-comms.connectionretries {0} ", CheckIfQuotesNeeded(CommsConnectionRetries));

            if (!string.IsNullOrEmpty(commStationId))
                config += string.Format("-comms.strstationid {0} ", CheckIfQuotesNeeded(CommsStationId));

            if (CommsResend102)
                config += @"-comms.resend102 1 ";

            // Input files pass their stored full paths, while output names get FileDirectory
            // prepended below.
            if (!string.IsNullOrEmpty(inputFile8727))
                config += string.Format("-files.8727inputfile {0} ", CheckIfQuotesNeeded(inputFile8727));

            // For example, FileDirectory "C:\data\" and "KpuParsed.txt" give
            // "-files.outputparsedfile C:\data\KpuParsed.txt ".
            if (!string.IsNullOrEmpty(outputParsedFile))
                config += string.Format("-files.outputparsedfile {0} ", CheckIfQuotesNeeded(FileDirectory + outputParsedFile));

            if (!string.IsNullOrEmpty(outputKeySegFile))
                config += string.Format("-files.outputKeySegFile {0} ", CheckIfQuotesNeeded(FileDirectory + outputKeySegFile));

            if (!string.IsNullOrEmpty(outputKeyTagFile))
                config += string.Format("-files.outputKeyTagFile {0} ", CheckIfQuotesNeeded(FileDirectory + outputKeyTagFile));

            if (!string.IsNullOrEmpty(outputSerialPortFile))
                config += string.Format("-files.outputSerialPortFile  {0} ", CheckIfQuotesNeeded(FileDirectory + outputSerialPortFile));

            if (!string.IsNullOrEmpty(inputKeyFile))
                config += string.Format("-files.keyfile {0} ", CheckIfQuotesNeeded(inputKeyFile));

            if (!string.IsNullOrEmpty(bfMsgFile0))
                config += string.Format("-files.bfmessagefile0 {0} ", CheckIfQuotesNeeded(bfMsgFile0));

            if (!string.IsNullOrEmpty(bfMsgFile1))
                config += string.Format("-files.bfmessagefile1 {0} ", CheckIfQuotesNeeded(bfMsgFile1));

            // Tag values are quoted when they contain spaces, so multi-word titles survive the
            // split in ParseOptions.
            if (!string.IsNullOrEmpty(shortTitle))
               config += string.Format("-dstag.shorttitle {0} ", CheckIfQuotesNeeded(shortTitle));

            if (!string.IsNullOrEmpty(edition))
                config += string.Format("-dstag.edition {0} ", CheckIfQuotesNeeded(edition));

            if (!string.IsNullOrEmpty(textID))
                config += string.Format("-dstag.textid {0} ", CheckIfQuotesNeeded(textID));

            if (!string.IsNullOrEmpty(keyUse))
                config += string.Format("-dstag.keyuse {0} ", CheckIfQuotesNeeded(keyUse));

            if (!string.IsNullOrEmpty(ds100class))
                config += string.Format("-dstag.classification {0} ", CheckIfQuotesNeeded(ds100class));

            if (!string.IsNullOrEmpty(regNo))
                config += string.Format("-dstag.registernumber {0} ", CheckIfQuotesNeeded(regNo));

            if (!string.IsNullOrEmpty(startSegment))
                config += string.Format("-dstag.startsegment {0} ", CheckIfQuotesNeeded(startSegment));

            if (!string.IsNullOrEmpty(totalSegments))
                config += string.Format("-dstag.totalsegments {0} ", CheckIfQuotesNeeded(totalSegments));

            if (!string.IsNullOrEmpty(trKEKID))
                config += string.Format("-dstag.trkekid {0} ", CheckIfQuotesNeeded(trKEKID));

            if (!string.IsNullOrEmpty(suffix))
                config += string.Format("-t3tag.suffix {0} ", CheckIfQuotesNeeded(suffix));

            if (!string.IsNullOrEmpty(dataType))
                config += string.Format("-t3tag.datatype {0} ", CheckIfQuotesNeeded(dataType));

            if (!string.IsNullOrEmpty(keyType))
                config += string.Format("-t3tag.keytype {0} ", CheckIfQuotesNeeded(keyType));

            if (!string.IsNullOrEmpty(effectiveDay))
                config += string.Format("-t3tag.effectiveday {0} ", CheckIfQuotesNeeded(effectiveDay));

            if (!string.IsNullOrEmpty(effectiveMonth))
                config += string.Format("-t3tag.effectivemonth {0} ", CheckIfQuotesNeeded(effectiveMonth));

            if (!string.IsNullOrEmpty(effectiveYear))
                config += string.Format("-t3tag.effectiveyear {0} ", CheckIfQuotesNeeded(effectiveYear));

            if (!string.IsNullOrEmpty(expirationDay))
                config += string.Format("-t3tag.expirationday {0} ", CheckIfQuotesNeeded(expirationDay));

            if (!string.IsNullOrEmpty(expirationMonth))
                config += string.Format("-t3tag.expirationmonth {0} ", CheckIfQuotesNeeded(expirationMonth));

            if (!string.IsNullOrEmpty(expirationYear))
                config += string.Format("-t3tag.expirationyear {0} ", CheckIfQuotesNeeded(expirationYear));

            if (!string.IsNullOrEmpty(keySource))
                config += string.Format("-t3tag.keysource {0} ", CheckIfQuotesNeeded(keySource));

            if (!string.IsNullOrEmpty(decryptLocation))
                config += string.Format("-t3tag.decryptionlocation {0} ", CheckIfQuotesNeeded(decryptLocation));

            if (!string.IsNullOrEmpty(equipmentName))
                config += string.Format("-equip.equipmentname {0} ", CheckIfQuotesNeeded(equipmentName));

            if (!string.IsNullOrEmpty(equipmentDistribution))
                config += string.Format("-equip.distribution {0} ", CheckIfQuotesNeeded(equipmentDistribution));

            if (!string.IsNullOrEmpty(equipmentBusAddress))
                config += string.Format("-equip.busaddress {0} ", CheckIfQuotesNeeded(equipmentBusAddress));

            // The equipment ID is written without quoting and matched back in ParseOptions by its
            // text form.
            if (this.SelectedEquipment != null)
                config += string.Format("-equip.equipmenttype {0} ", this.SelectedEquipment.EquipmentId);

            if (!string.IsNullOrEmpty(platformDataType))
                config += string.Format("-plats.datatype {0} ", CheckIfQuotesNeeded(platformDataType));

            if (!string.IsNullOrEmpty(platformDecryptionLocation))
                config += string.Format("-plats.decryptionlocation {0} ", CheckIfQuotesNeeded(platformDecryptionLocation));

            // Last in the list and written without a trailing space.
            if (PlatformBussed)
                config += @"-plats.suffix 1";

            return config;
        }

        /// <summary>
        /// Checks if quotes are needed around strings that have spaces or command characters within them
        /// </summary>
        /// <param name="value">string to check</param>
        /// <returns>the value, quoted when needed</returns>
        private string CheckIfQuotesNeeded(string value)
        {
            // Existing quote characters are removed first, so a value is never double-quoted: "My
            // Key" comes back as "\"My Key\"", "9600" is unchanged, and a\"b becomes ab.
            string s = value.Replace("\"", string.Empty);
            // Space and the command-shell characters & | < > ^ trigger quoting, which keeps such
            // values as one argument when the .cmd file runs.
            if (s.IndexOfAny(new[] { ' ', '&', '|', '<', '>', '^' }) >= 0)
            {
                s = string.Format("\"{0}\"", s);
            }
            return s;
        }

        /// <summary>
        /// Configures, but does not start, a hidden process with all three standard streams
        /// redirected. UseShellExecute must be false for redirection to work. Nothing is written to
        /// standard input here.
        /// </summary>
        private static Process GetProcessToSendReceiveKey(string exePath, string arguments)
        {
            var ekmsProcess = new Process
            {
                StartInfo =
                {
                    FileName = exePath,
                    Arguments = arguments,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                }
            };
            return ekmsProcess;
        }

        /// <summary>
        /// Clears the results list and all four tab forms; OpenClicked and the default task branch
        /// use it.
        /// </summary>
        private void ClearForms()
        {
            ClearMainForm();
            ClearFilesForm();
            ClearCommsForm();
            ClearTagsForm();
            ClearPlatformForm();
        }

        /// <summary>
        /// Clears only the visible results; every command begins with it, and it also affects the
        /// exit detection in PutTaskDelay.
        /// </summary>
        private void ClearMainForm()
        {
            ListboxResults.Clear();
        }

        /// <summary>
        /// Runs through the setters, so unsavedData becomes true; callers that clear as part of a
        /// reset set it back afterwards.
        /// </summary>
        private void ClearFilesForm()
        {
            InputFile8727 = string.Empty;
            InputKeyFile = string.Empty;
            BFMessageInputFile0 = string.Empty;
            BFMessageInputFile1 = string.Empty;
            OutputParsedFile = string.Empty;
            OutputKeyTagFile = string.Empty;
            OutputSerialPortFile = string.Empty;
            OutputBaseFileName = string.Empty;
        }

        /// <summary>
        /// Resets every comms value, including the port, which BuildArgumentList does not
        /// serialize.
        /// </summary>
        private void ClearCommsForm()
        {
            CommsResend102 = false;
            CommsPort = string.Empty;
            CommsWakeup = false;
            CommsTimer1 = string.Empty;
            CommsTimer2 = string.Empty;
            CommsSecondaryAddress = string.Empty;
            CommsConnectionRetries = string.Empty;
            CommsBaudRate = string.Empty;
            CommsStationId = string.Empty;
            CommsResend102 = false;
        }

        /// <summary>
        /// Covers both the DS100 and tier-3 fields, plus the platform data type and decryption
        /// location.
        /// </summary>
        private void ClearTagsForm()
        {
            ShortTitle = string.Empty;
            Edition = string.Empty;
            TextID = string.Empty;
            KeyUse = string.Empty;
            DS100Class = string.Empty;
            RegNo = string.Empty;
            StartSegment = string.Empty;
            TotalSegments = string.Empty;
            TrKEKID = string.Empty;
            Suffix = string.Empty;
            DataType = string.Empty;
            KeyType = string.Empty;
            EffectiveDay = string.Empty;
            EffectiveMonth = string.Empty;
            EffectiveYear = string.Empty;
            ExpirationDay = string.Empty;
            ExpirationMonth = string.Empty;
            ExpirationYear = string.Empty;
            KeySource = string.Empty;
            DecryptLocation = string.Empty;
            PlatformDataType = string.Empty;
            PlatformDecryptionLocation = string.Empty;
        }

        /// <summary>
        /// Clears equipment and platform values and the equipment selection, so no -equip or -plats
        /// option is built.
        /// </summary>
        private void ClearPlatformForm()
        {
            EquipmentName = string.Empty;
            EquipmentDistribution = string.Empty;
            EquipmentBusAddress = string.Empty;
            PlatformName = string.Empty;
            PlatformDistribution = string.Empty;
            PlatformBussed = false;
            this.SelectedEquipment = null;
        }

        /// <summary>
        /// Splitter errors are shown in a message box instead of the results list; completion goes
        /// to the list.
        /// </summary>
        void splitter_BinaryFileSplitterErrorEvent(Models.BinaryFileSplitterErrorEventArgs e)
        {
            eWinForms.MessageBox.Show(e.BinaryFileSplitterError.Message,
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Converts the model's done event into a "File:&lt;name&gt; is partitioned!" results line.
        /// </summary>
        void splitter_BinaryFileSplitterDoneEvent(Models.BinaryFileSplitterDoneEventArgs e)
        {
            BinaryFileSplitterDone(e.File);
        }

        /// <summary>
        /// Zeroize errors are shown in a message box, like splitter errors.
        /// </summary>
        void zeroize_ZeroizeErrorEvent(Models.ZeroizeErrorEventArgs e)
        {
            eWinForms.MessageBox.Show(e.ZeroizeError.Message,
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        void zeroize_ZeroizeDoneEvent(Models.ZeroizeDoneEventArgs e)
        {
            ZeroizeDone(e.File);
        }

        /// <summary>
        /// Tag parser completion adds a "File:&lt;name&gt; is parsed!" line through TagParserDone.
        /// </summary>
        void parse_TagParserDoneEvent(Models.TagParserDoneEventArgs e)
        {
            TagParserDone(e.File);
        }

        /// <summary>
        /// Tag parser errors are shown in a message box, while ParseTag carries on with its own
        /// return value.
        /// </summary>
        void parse_TagParserErrorEvent(Models.TagParserErrorEventArgs e)
        {
            eWinForms.MessageBox.Show(e.TagParserError.Message,
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void UpdateLabelText(string text)
        {
            // Set the textbox text.
            ListboxResults.Add(text);
        }

        /// <summary>
        /// Formats the four counters; for example, pass 1 of 3 and sector 10 of 40 give "Running
        /// Pass 1 of 3 Sector 10 of 40".
        /// </summary>
        private void UpdateInfoLabel()
        {
            // Set the textbox text.
            string s = string.Format("Running Pass {0} of {1} Sector {2} of {3}",
                                        currentPass, totalPasses, currentSector, totalSectors);

            ListboxResults.Add(s);

        }

        /// <summary>
        /// Adds one confirmation line per zeroized file, for example "File:C:\k.bin is zeroized!".
        /// </summary>
        private void ZeroizeDone(string filename)
        {
            string s = string.Format("File:{0} is zeroized!", filename);
            ListboxResults.Add(s);
        }

        /// <summary>
        /// Adds one line per split file in the same format, ending "is partitioned!".
        /// </summary>
        private void BinaryFileSplitterDone(string filename)
        {
            string s = string.Format("File:{0} is partitioned!", filename);
            ListboxResults.Add(s);
        }

        /// <summary>
        /// Adds one line per parsed file, ending "is parsed!".
        /// </summary>
        private void TagParserDone(string filename)
        {
            string s = string.Format("File:{0} is parsed!", filename);
            ListboxResults.Add(s);
        }
        #endregion
    }
}
