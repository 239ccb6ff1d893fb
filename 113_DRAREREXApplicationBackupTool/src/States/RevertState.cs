/*
 * Lists configuration revisions reported by an external ngpsh command and reverts to the chosen
 * one. The constructor runs revinfo at once and loads the parsed revisions into the page; the two
 * predicates pick the line from which listing starts, and the first listed revision is labelled as
 * empty configuration. Next is enabled once a revision is selected, and the revert then runs in a
 * background operation, with its trimmed output deciding the result page text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Pages;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.BackupTool.States
{
    internal sealed class RevertState : AbstractState<RevertPage>
    {
        #region Fields

        private readonly string _businessLayerProviderUrl;
        private readonly string _configRepo;
        private readonly Predicate<string> _firstRevisionChecker;
        private readonly Predicate<string> _firstRevisionCheckerObsolete;

        #endregion

        #region Constructor

        public RevertState(RevertPage page, IState previousState, Factory.StatesFactory statesFactory,
          IBackupBusinessLayerProvider businessLayerProvider, string configRepo, Predicate<string> firstRevisionChecker,
          Predicate<string> firstRevisionCheckerObsolete = null)
          : base(page, previousState, statesFactory, businessLayerProvider)
        {
            // CORBA endpoints of the provider, inserted into the NameService reference of every
            // command.
            _businessLayerProviderUrl = BusinessLayerProvider.CorbaEndpoints;
            _configRepo = configRepo;
            // Marker predicates: the first is tried, and the obsolete one only when the first
            // matches no line.
            _firstRevisionChecker = firstRevisionChecker;
            _firstRevisionCheckerObsolete = firstRevisionCheckerObsolete;
            SetNextStateAvailability(false);

            page.PageUpdated += page_PageUpdated;
            doLoadRevisions(page);
        }

        #endregion

        #region Methods

        public static bool FirstRevisionChecker(string line)
        {
            // Marker matched by the last line containing "last infraService:".
            return line.Contains("last infraService:");
        }

        private static readonly string[] INFRA_SERVICES = new[]{
            "PORTAUDIO_MMSS_Device.0",
            "MMFileDiscovery.0",
            "IPINT30_IP_MMSS_Device.0",
            "PortDiscovery.0",
            "Discovery.0",
            "FileBrowser.0",
        };

        public static bool FirstRevisionCheckerObsolete(string line)
        {
            // Matches a line reporting creation of any listed service, e.g. one containing
            // "Created (Discovery.0)".
            return INFRA_SERVICES.Any(service => line.Contains($"Created ({service})"));
        }

        private string execCommand(string command)
        {
            // Runs ngpsh against the name service at the provider's endpoints with the given
            // repository command; a failure is only logged, and whatever output was captured is
            // returned.
            if (!RunCommand("ngpsh", $@"-ORBInitRef NameService=corbaloc:{_businessLayerProviderUrl}/NameService --command {_configRepo} {command}", out var res, out var error))
            {
                Log.Error($"RunCommand ngpsh {command} returned error: [{error}]");
            }
            return res;
        }

        private void doLoadRevisions(RevertPage page)
        {
            var ret = execCommand("revinfo");
            var revisions = new List<Pair<string, string>>();
            doLoadRevisionsBody(ret, revisions);
            page.LoadRevisions(revisions);
        }

        private void doLoadRevisionsBody(string data, List<Pair<string, string>> revisions)
        {
            if (data == null)
            {
                Log.Error("Revisions info is null");
                return;
            }
            // Splits the output into non-empty lines for any line break style.
            var revs = data.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            int skipNum = 0;
            if (_firstRevisionChecker != null)
            {
                // Do it backward by all lines skip lines before last infra creation if any exists
                var revsList = new List<string>(revs);
                // skipNum becomes the index of the last marker line, so Skip keeps that line and
                // everything after it: for lines a, b, marker, c it is 2 and the list starts at
                // the marker. With no checker it stays 0; when no marker matches it is left at -1,
                // and Skip(-1) keeps every line.
                if ((skipNum = revsList.FindLastIndex(_firstRevisionChecker)) == -1)
                {
                    if (_firstRevisionCheckerObsolete == null ||
                        (skipNum = revsList.FindLastIndex(_firstRevisionCheckerObsolete)) == -1)
                    {
                        Log.Error("There is no commit to revert on empty configuration");
                    }
                }
            }
            if (revs.Length == 0)
            {
                Log.Error("Revisions info is empty");
                return;
            }
            revs.Skip(skipNum).ForEach(
                line =>
                {
                    // The first line that parses gets the empty-configuration label, since
                    // revisions is still empty then; unparsable lines are dropped and the label
                    // passes to the next one.
                    var rev = getRevision(line, !revisions.Any());
                    if (rev != null)
                        revisions.Add(rev);
                });
        }

        /// <summary>
        /// Expects whitespace-separated fields with "--&gt;" ignored: first a token containing ':'
        /// whose second part is the revision id, then the time in seconds since the epoch. For
        /// "r:42 1700000000 ..." the id is "42". The comment text is taken from column 40 onward,
        /// so shorter lines get an empty comment.
        /// </summary>
        private static Pair<string, string> getRevision(string line, bool emptyConfiguration)
        {
            var sList = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var idToken = sList.FirstOrDefault(o => o != "-->");
            // Skips any token equal to idToken as well, so a time field identical to the id token is
            // passed over.
            var timeToken = sList.FirstOrDefault(o => o != "-->" && o != idToken);
            if (idToken != null && timeToken != null)
            {
                if (double.TryParse(timeToken, out var seconds))
                {
                    var epoch = MathHelper.ToLocalTime(seconds);
                    return new Pair<string, string>(idToken.Split(':').ToArray()[1],
                        $"{epoch.ToShortDateString()} {epoch.ToLongTimeString()}      {(emptyConfiguration ? "Empty configuration" : (line.Length > 40 ? line.Substring(40).Trim() : string.Empty))}");
                }
            }
            return null;
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            var rev = TypedPage.Revision;

            // Output is trimmed, so whitespace-only output counts as success; a null result counts
            // as failure and is shown as the failure text plus a newline.
            var result = (await DoAsync(() => doRevert(rev), StringResources.BackupTool_Revert_InProgress))?.Trim();
            return StatesFactory.GetOperationResultState(StringResources.BackupTool_Revert_PageDescription, result != null && result.IsNullOrEmpty() ? StringResources.BackupTool_Revert_OperationResult_Ok : StringResources.BackupTool_Revert_OperationResult_Failed + "\n" + result, BusinessLayerProvider, true);
        }

        private string doRevert(string rev)
        {
            // A revision containing whitespace or a double quote is refused, since it is placed
            // unquoted into the command line and must stay one argument.
            if (rev != null && rev.Any(c => char.IsWhiteSpace(c) || c == '"'))
            {
                Log.Error($"Invalid revision [{rev}]");
                return "Invalid revision";
            }
            // Every process with this name is asked to close its main window before reverting; the
            // call does not wait for those processes to exit.
            Process.GetProcessesByName("IntellectX").ForEach(o => o.CloseMainWindow() );
            return execCommand($"revert {rev} \"Reverted config\"");
        }

        private void page_PageUpdated(object o, EventArgs e)
        {
            // Next requires a selected revision.
            SetNextStateAvailability(TypedPage.Revision != string.Empty);
        }

        #endregion
    }
}
