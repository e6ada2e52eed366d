/*
 * Carries a client's editing request to the document model: ExecuteCommand turns a CommandType
 * into a new command object built over the request's Hashtable and runs it. Each command reaches
 * the model through its CommandManager, which holds one WorkSession (the DocumentModel, the
 * session's FontInfoCache and its WebCaches) and one RichEditClient (the ControlOptions that say
 * what the document may hold). Execute runs a fixed sequence: IsEnabled, then IsValidOperation,
 * then CanModifyModel, and only when all three pass does it run PerformModifyModel between
 * BeginUpdate and EndUpdate. State-based commands parse the Hashtable once, in their constructor,
 * into a state object of type T, which CanModifyModel and PerformModifyModel both receive;
 * IntervalCommandState is one such state.
 */
using System;
using System.Collections;
using DevExpress.Office.Utils;
using DevExpress.Web.ASPxRichEdit.Export;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Model;
namespace DevExpress.Web.ASPxRichEdit.Internal {
    /// <summary>
    /// CreateCommand gives each member its own command, with ApplyNumberingList taken by the
    /// default branch, so an integer cast to CommandType outside these four values also yields that
    /// command.
    /// </summary>
    public enum CommandType { AddAbstractNumberingList, AddNumberingList, ApplyCharacterStyle, ApplyNumberingList }
    /// <summary>
    /// The document a page edits, with what its exports and imports keep.
    /// </summary>
    public class WorkSession {
        /// <summary>
        /// Both arguments are stored as given, with no null check; a command reaches them only
        /// through Manager.WorkSession, so replacing neither is possible after construction.
        /// </summary>
        public WorkSession(DocumentModel documentModel, FontInfoCache fontInfoCache) {
            DocumentModel = documentModel;
            FontInfoCache = fontInfoCache;
        }
        public DocumentModel DocumentModel { get; private set; }
        public FontInfoCache FontInfoCache { get; private set; }
        /// <summary>
        /// Created with the session and never replaced, so every command of the session sees the
        /// same instance.
        /// </summary>
        public WebCaches WebCaches { get; } = new WebCaches();
    }
    /// <summary>
    /// The editor on the page, as the commands see it: what it allows the document to hold.
    /// </summary>
    public class RichEditClient {
        /// <summary>
        /// One options object per client, read when a command runs, so a flag changed here affects
        /// the next command executed.
        /// </summary>
        public ControlOptions DocumentCapabilitiesOptions { get; } = new ControlOptions();
    }
    public class CommandManager {
        public CommandManager(WorkSession workSession, RichEditClient client) {
            WorkSession = workSession;
            Client = client;
        }
        public WorkSession WorkSession { get; private set; }
        public RichEditClient Client { get; private set; }
        /// <summary>
        /// Creates the command of the type over the client's parameters and executes it; false when
        /// the command refuses.
        /// </summary>
        public bool ExecuteCommand(CommandType type, Hashtable parameters) {
            // Each call builds a new command, so nothing carries over between executions. A
            // state-based command parses the parameters while it is being constructed, so a
            // malformed request can throw here before any of Execute's checks run.
            return CreateCommand(type, parameters).Execute();
        }
        WebRichEditUpdateModelCommandBase CreateCommand(CommandType type, Hashtable parameters) {
            switch (type) {
                case CommandType.AddAbstractNumberingList:
                    return new AddAbstractNumberingListCommand(this, parameters);
                case CommandType.AddNumberingList:
                    return new AddNumberingListCommand(this, parameters);
                case CommandType.ApplyCharacterStyle:
                    return new ApplyCharacterStyleCommand(this, parameters);
                // Any value not matched above, including ApplyNumberingList itself, lands here.
                default:
                    return new ApplyNumberingListCommand(this, parameters);
            }
        }
    }
    /// <summary>
    /// Fixes the order of a model change and leaves the three checks and the change itself to
    /// subclasses; the properties below read the model through the manager on each access, so the
    /// command holds no copy of it.
    /// </summary>
    public abstract class WebRichEditUpdateModelCommandBase {
        protected WebRichEditUpdateModelCommandBase(CommandManager commandManager, Hashtable parameters) {
            Manager = commandManager;
            ServerParameters = parameters;
        }
        public abstract CommandType Type { get; }
        public CommandManager Manager { get; private set; }
        protected Hashtable ServerParameters { get; private set; }
        protected WorkSession WorkSession { get { return Manager.WorkSession; } }
        protected DocumentModel DocumentModel { get { return WorkSession.DocumentModel; } }
        /// <summary>
        /// Always the model's main piece table, so a command working through this property changes
        /// body text only.
        /// </summary>
        protected PieceTable PieceTable { get { return DocumentModel.MainPieceTable; } }
        protected abstract bool IsEnabled();
        /// <summary>
        /// Passes by default; a subclass overrides it to add a check that runs between IsEnabled
        /// and CanModifyModel.
        /// </summary>
        protected virtual bool IsValidOperation() { return true; }
        protected abstract bool CanModifyModel();
        protected abstract void PerformModifyModel();
        /// <summary>
        /// Changes the model, in one update, only when the command is enabled, the operation is
        /// valid and the model may be changed; false otherwise.
        /// </summary>
        public bool Execute() {
            // The checks short-circuit in this order, so CanModifyModel is not evaluated for a
            // disabled command. A refusal returns before BeginUpdate, which leaves the model
            // untouched and no update open.
            if (!IsEnabled() || !IsValidOperation() || !CanModifyModel())
                return false;
            DocumentModel.BeginUpdate();
            // The finally block keeps BeginUpdate and EndUpdate paired even when
            // PerformModifyModel throws; the exception still reaches the caller and true is not
            // returned.
            try {
                PerformModifyModel();
            } finally {
                DocumentModel.EndUpdate();
            }
            return true;
        }
    }
    /// <summary>
    /// A command whose state the client's parameters give.
    /// </summary>
    public abstract class WebRichEditStateBasedCommand<T> : WebRichEditUpdateModelCommandBase {
        /// <summary>
        /// Parsed once and read-only, so the check and the change see the same values.
        /// </summary>
        readonly T state;
        protected WebRichEditStateBasedCommand(CommandManager commandManager, Hashtable parameters)
            : base(commandManager, parameters) {
            // T needs a public constructor that takes a Hashtable, as IntervalCommandState has.
            // Without one, CreateInstance throws MissingMethodException, and an exception thrown
            // inside T's constructor arrives wrapped in TargetInvocationException.
            this.state = (T)Activator.CreateInstance(typeof(T), parameters);
        }
        protected override bool CanModifyModel() { return CanModifyModel(state); }
        protected override void PerformModifyModel() { PerformModifyModelCore(state); }
        protected abstract bool CanModifyModel(T stateObject);
        protected abstract void PerformModifyModelCore(T stateObject);
    }
    /// <summary>
    /// Declared in this order, the members have the numeric values 0, 1 and 2.
    /// </summary>
    public enum JSONIntervalCommandStateProperty { Position, Length, Value }
    public class IntervalCommandState {
        public IntervalCommandState(Hashtable parameters) {
            // A request such as {'0':2,'1':6,...} gives Position 2 and Length 6, the interval from
            // 2 up to 8.
            Position = new DocumentLogPosition(JSONImportHelper.HtValue<int>(parameters, JSONIntervalCommandStateProperty.Position));
            Length = JSONImportHelper.HtValue<int>(parameters, JSONIntervalCommandStateProperty.Length);
            // Kept untyped, so a string, a number or an array may arrive here, and the code that
            // reads Value must cast it to the shape it expects.
            Value = JSONImportHelper.HtValue<object>(parameters, JSONIntervalCommandStateProperty.Value);
        }
        public DocumentLogPosition Position { get; private set; }
        public int Length { get; private set; }
        public object Value { get; private set; }
    }
}
