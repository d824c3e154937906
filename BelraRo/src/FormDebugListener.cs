/*
 * A WinForms test bench that runs a listener thread and any number of negotiator client threads
 * against it, counts passes, failures and echo failures, and exercises compression, encryption,
 * heartbeat validation and query-string creation. Input boxes are read through validating
 * properties that throw with a user-facing message, which the click handlers catch and show.
 * Worker threads report back through "Safe" callbacks that queue the matching "Unsafe" method onto
 * the UI thread with BeginInvoke, so form fields and controls change only there; the pass and fail
 * counters are the exception and are guarded by _lock. Status text collects in two string buffers
 * that the one-second timer copies into the status boxes. Starting a negotiator test locks most
 * inputs, and each thread's done callback unlocks them again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalmeFen;
using System.Threading;
using System.IO;
using System.Reflection;
using CodeBase;
using WeldaNex;
using System.Net;
using ODCrypt;
using DataConnectionBase;
using System.Web;
using System.Net.Sockets;
using System.Net.Mail;
using System.Net.Mime;
using System.Security.Authentication;

namespace BelraRo
{
	public partial class FormDebugListener : Form
	{
		/// <summary>
		/// One Random shared by every caller in this class, so the sequence is not reseeded per
		/// call.
		/// </summary>
		static Random _random=new Random();

		/// <summary>
		/// Non-null from the moment a listener is started until Listener_ThreadDoneUnsafe clears
		/// it, so SetTitleText and the button handler treat it as the "listener running" flag.
		/// </summary>
		private ListenerThread _listenerThread=null;
		private EventHandler OnTestThreadDone;
		/// <summary>
		/// These three counters are written from negotiator worker threads, so they are only
		/// touched through the locked properties below.
		/// </summary>
		private int _failCount=0;
		private int _echofailCount=0;
		private int _passCount=0;
		/// <summary>
		/// Base time for the pass-per-second figure. It stays at MinValue until a test starts or
		/// Reset is pressed, so the rate shown before then divides by a huge span and comes out as
		/// zero.
		/// </summary>
		private DateTime _startTestTime=DateTime.MinValue;
		/// <summary>
		/// Log buffers filled by NewStatusUnsafe on the UI thread and copied into the status boxes
		/// by the timer.
		/// </summary>
		private string _negotiatorStatus="";
		private string _listenerStatus="";
		/// <summary>
		/// One entry per negotiator thread still running. IsNegotiatorRunning is simply "list not
		/// empty", and entries are removed by NegotiatorTestResults_Done_Unsafe.
		/// </summary>
		private List<NegotiatorTestResults> _negotiators=new List<NegotiatorTestResults>();
		/// <summary>
		/// Null while no heartbeat stress test runs. It is cleared by OnHeartbeatStopped when the
		/// thread exits.
		/// </summary>
		private ODThread _threadHeartbeat = null;

		/// <summary>
		/// Falls back to Error when nothing of type LogLevel is selected. NewStatusUnsafe drops any
		/// message whose level compares greater than this one.
		/// </summary>
		private LogLevel _logLevel {
			get
			{
				if(this.comboBoxLogLevel.SelectedItem is LogLevel) {
					return (LogLevel)this.comboBoxLogLevel.SelectedItem;
				} else {
					return LogLevel.Error;
				}
			}
		}
		/// <summary>
		/// The box holds whole seconds; for example "3" yields 3000 ms. Non-numeric text throws
		/// instead of returning a default.
		/// </summary>
		private int _socketTimeoutMS {
			get
			{
				int result=0;
				if(!int.TryParse(this.textBoxSocketTimeoutSec.Text,out result)) {
					throw new Exception("Enter a valid socket timeout");
				}
				return result*1000;
			}
		}
		private int _connectionRequestTimeoutMS {
			get
			{
				int result=0;
				if(!int.TryParse(this.textBoxConnectionRequestTimeoutSec.Text,out result)) {
					throw new Exception("Enter a valid connection request timeout");
				}
				return result*1000;
			}
		}
		private int _transmissionTimeoutMS {
			get
			{
				int result=0;
				if(!int.TryParse(this.textBoxTransmissionTimeoutSec.Text,out result)) {
					throw new Exception("Enter a valid transmission timeout");
				}
				return result*1000;
			}
		}
		private bool _encryptTransmission {
			get {
				return this.checkBoxEncrypt.Checked;
			}
		}
		private bool _requireEcho {
			get {
				return this.checkBoxRequireEcho.Checked;
			}
		}
		private bool _compressTransmission {
			get {
				return this.checkBoxCompress.Checked;
			}
		}
		/// <summary>
		/// Only checks that the text is an integer; no port range is enforced here.
		/// </summary>
		private int _listenerPort {
			get
			{
				int result=0;
				if(!int.TryParse(this.textBoxListenerPort.Text,out result)) {
					throw new Exception("Enter a valid listener port");
				}
				return result;
			}
		}
		private int _testThreadFeqMS {
			get
			{
				int result=0;
				if(!int.TryParse(this.textBoxTestThreadFeqMS.Text,out result)) {
					throw new Exception("Enter a valid test thread fequency");
				}
				return result;
			}
		}
		/// <summary>
		/// Unlike the other numeric inputs this one falls back to 1000 instead of throwing, because
		/// NewStatusUnsafe reads it for every message.
		/// </summary>
		private int _maxLogLength {
			get
			{
				int result=0;
				if(!int.TryParse(this.textBoxMaxLogLength.Text,out result)) {
					return 1000;
				}
				return result;
			}
		}
		private int _concurrentTestThreads {
			get
			{
				int result=0;
				if(!int.TryParse(this.textBoxConcurrentTestThreads.Text,out result)) {
					throw new Exception("Enter a valid number of concurrent threads");
				}
				return result;
			}
		}
		/// <summary>
		/// The text must parse as an IPAddress, but the original text is returned rather than the
		/// parsed value.
		/// </summary>
		private string _publicListenerIP {
			get
			{
				if(string.IsNullOrEmpty(this.comboBoxListenerPublicIP.Text)) {
					throw new Exception("Enter a public listener IP");
				}
				IPAddress result=null;
				if(!IPAddress.TryParse(this.comboBoxListenerPublicIP.Text,out result)) {
					throw new Exception("Enter a valid listener IP");
				}
				return this.comboBoxListenerPublicIP.Text;
			}
		}
		private string _negotiatorTestData {
			get
			{
				if(string.IsNullOrEmpty(this.textBoxNegotiatorData.Text)) {
					throw new Exception("Enter negotiator test data");
				}
				return this.textBoxNegotiatorData.Text;
			}
		}
		private string _listenerTestData {
			get
			{
				if(string.IsNullOrEmpty(this.textBoxListenerData.Text)) {
					throw new Exception("Enter listener test data");
				}
				return this.textBoxListenerData.Text;
			}
		}
		/// <summary>
		/// Empty text is allowed and returned as-is. Non-empty text must parse as an IP address.
		/// </summary>
		private string _spoofListenerIP {
			get {
				IPAddress result=null;
				if(!string.IsNullOrEmpty(this.textBoxSpoofListenerIP.Text)) {
					if(!IPAddress.TryParse(this.textBoxSpoofListenerIP.Text,out result)) {
						throw new Exception("Enter a valid spoof IP or set to empty");
					}
				}
				return this.textBoxSpoofListenerIP.Text;
			}
		}
		/// <summary>
		/// Every get and set takes _lock separately, because these counters are changed from
		/// negotiator threads and read by the UI timer.
		/// </summary>
		public int FailCount
		{
			get
			{
				int val=0;
				lock(_lock)
				{
					val=this._failCount;
				}
				return val;
			}
			set
			{
				lock(_lock)
				{
					this._failCount=value;
				}
			}
		}
		public int EchoFailCount
		{
			get
			{
				int val=0;
				lock(_lock)
				{
					val=this._echofailCount;
				}
				return val;
			}
			set
			{
				lock(_lock)
				{
					this._echofailCount=value;
				}
			}
		}
		public int PassCount
		{
			get
			{
				int val=0;
				lock(_lock)
				{
					val=this._passCount;
				}
				return val;
			}
			set
			{
				lock(_lock)
				{
					this._passCount=value;
				}
			}
		}
		/// <summary>
		/// Echo failures are left out because a transaction with an echo mismatch is already
		/// counted as a pass.
		/// </summary>
		public int TotalCount
		{
			get
			{
				return this.PassCount+this.FailCount;
			}
		}
		//=================================================================
		//End Public Properties
		//=================================================================

		private void ResetTestResults()
		{
			this.PassCount=0;
			this.FailCount=0;
			this.EchoFailCount=0;
		}

		public FormDebugListener()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setting the two checkboxes from the static ListenerThread values raises their
		/// CheckedChanged handlers when the value changes. So if UseDatabase or
		/// ValidateListenerWithHQ is already true, InitListener runs during load.
		/// </summary>
		private void FormDebugListener_Load(object sender,EventArgs e)
		{
			ListenerThread.SocketTimeoutChanged+=new EventHandler(Listener_SocketTimeoutChangedSafe);
			this.checkBoxUseDatabase.Checked=ListenerThread.UseDatabase;
			this.checkBoxHqHeartbeat.Checked=ListenerThread.ValidateListenerWithHQ;
			OnTestThreadDone+=NegotiatorTestResults_Done_Safe;
			// Fills the log-level list from the enum and selects its first value.
			foreach(LogLevel l in Enum.GetValues(typeof(LogLevel))) {
				this.comboBoxLogLevel.Items.Add(l);
			}
			this.comboBoxLogLevel.SelectedIndex=0;
			// Pre-fills the spoofed IP with this machine's first IPv4 address, if it has one.
			IPAddress ipAddress=Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(x => x.AddressFamily==AddressFamily.InterNetwork);
			if(ipAddress!=null) {
				this.textBoxSpoofListenerIP.Text=ipAddress.ToString();
			}
			SetTitleText();
		}

		/// <summary>
		/// Guards the form's pass, fail and echo-fail counters.
		/// </summary>
		private object _lock=new object();
		private bool IsNegotiatorRunning
		{
			get
			{
				return _negotiators.Count>=1;
			}
		}

		/// <summary>
		/// Rebuilds the window title from the listener field, the negotiator list and the two
		/// static ListenerThread flags. Call it after any of them changes.
		/// </summary>
		private void SetTitleText() {
			string titleText = "VelreTix";
			titleText+=" -- Listener Running: ";
			if(this._listenerThread!=null) {
				titleText+="YES";
			}
			else {
				titleText+="NO";
			}
			titleText+=" -- Negotiator Running: ";
			if(this.IsNegotiatorRunning) {
				titleText+="YES";
			}
			else {
				titleText+="NO";
			}
			//Show if the validation is turned on or off.
			titleText+=" -- Do Heartbeat: ";
			if(ListenerThread.ValidateListenerWithHQ) {
				titleText+=" YES";
			}
			else {
				titleText+=" NO";
			}
			//Show if proxy path or database path
			titleText+=" -- DB Connection Mode: ";
			if(ListenerThread.UseDatabase) {
				titleText+=" YES";
			}
			else {
				titleText+=" NO";
			}
			this.Text=titleText;
		}

		/// <summary>
		/// Creates the query string on an ODThread after pointing DataConnection at a local MySql
		/// database. The result or the error is posted back with BeginInvoke. The outer catch only
		/// sees failures that happen before the thread starts.
		/// </summary>
		private void butQueryStringGenerate_Click(object sender,EventArgs e) {
			try {
				eServiceCode subApplication;
				string programVersion="";
				ODThread thread=new ODThread((ODThread o) => {
					new DataConnection().SetDbT("localhost","serviceshq","root","","","",DatabaseType.MySql,true);
					string queryString=ParseWebCore.CreateQueryString(textQueryStringArgs.Text,new CalmeFen.TableTypes.EServiceAccount(),out programVersion,out subApplication,"",eServiceCode.Undefined);
					this.BeginInvoke(new Action(() => {
						textQueryStringOutput.Text=queryString;
					}));
				});
				thread.AddExceptionHandler((Exception threadEx) => {
					this.BeginInvoke(new Action(() => {
						MessageBox.Show("Invalid Patient Facing Query Args:\r\n"+threadEx.Message);
					}));
				});
				thread.Start(true);
			}catch(Exception ex) {
				MessageBox.Show("Invalid Patient Facing Query Args:\r\n"+ex.Message);
			}
		}

		private void butSendNegotiatorData_Click(object sender,EventArgs e)
		{
			// Same path as Run Test, but each thread performs a single transaction and then
			// finishes.
			StartNegotiatorTest(runOnlyOnce: true);
		}
		
		/// <summary>
		/// Builds a string of random lowercase letters between 10 and 999,999 characters long. The
		/// upper bound of Next is exclusive.
		/// </summary>
		private static string CreateRandomString()
		{
			int length=_random.Next(10,1000000);
			var builder=new StringBuilder(length);
			for(int i=0;i<length;i++)
			{
				//Char range a-z
				builder.Append((char)((int)'a'+_random.Next(0,26)));
			}
			return builder.ToString();
		}

		/// <summary>
		/// Round-trips one string through compress, encrypt, decrypt and decompress, and appends
		/// one CSV row of the lengths at each stage. A stage whose flag is off passes its input
		/// through unchanged, so with both flags off all five lengths are equal. The header is
		/// written only when the file did not exist before opening. Any library failure or a final
		/// mismatch throws, and no row is written in that case.
		/// </summary>
		private static void encryptionUnitTest(string outputFilePath,string original,bool compress,bool encrypt) {
			FileInfo logger=new FileInfo(outputFilePath);
			bool exists=logger.Exists;
			using(System.IO.StreamWriter sw=new System.IO.StreamWriter(logger.FullName,true)) {
				if(!exists) {
					sw.WriteLine("Compress,Encrypt,Original,Zipped,Encrypted,Decrypted,Unzipped");
				}
				string msgText="";
				string zipped=original;
				if(compress && !Encryption.CompressString(original,out zipped,ref msgText)) {
					throw new Exception(msgText);
				}
				string encrypted=zipped;
				if(encrypt && !Encryption.EncryptString(zipped,false,out encrypted,ref msgText)) {
					throw new Exception(msgText);
				}
				string decrypted=encrypted;
				if(encrypt && !Encryption.DecryptString(encrypted,false,out decrypted,ref msgText)) {
					throw new Exception(msgText);
				}
				string unzipped=decrypted;
				if(compress && !Encryption.DecompressString(decrypted,out unzipped,ref msgText)) {
					throw new Exception(msgText);
				}
				if(string.Compare(original,unzipped,false)!=0) {
					// Savings compares the original length with the encrypted length; for example
					// 200 and 150 give 25%.
					throw new Exception("Output data mismatch!"
						+"\r\n\r\nCompress: "+compress.ToString()
						+"\r\nEncrypt: "+encrypt.ToString()
						+"\r\n\r\nData Lengths:"
						+"\r\nOriginal: "+original.Length.ToString()
						+"\r\nZipped: "+zipped.Length.ToString()
						+"\r\nEncrypted: "+encrypted.Length.ToString()
						+"\r\nDecrypted: "+decrypted.Length.ToString()
						+"\r\nUnzipped (final): "+unzipped.Length.ToString()
						+"\r\nSavings: "+((Double)(100*(original.Length-encrypted.Length))/(Double)original.Length).ToString()+"%");
				}
				sw.WriteLine(compress.ToString()
					+","+encrypt.ToString()
					+","+original.Length.ToString()
					+","+zipped.Length.ToString()
					+","+encrypted.Length.ToString()
					+","+decrypted.Length.ToString()
					+","+unzipped.Length.ToString());
			}
		}

		/// <summary>
		/// Walks the chosen folder recursively and runs all four compress and encrypt combinations
		/// on each file. The results file is relative to the current directory. The first exception
		/// stops the loop and is shown.
		/// </summary>
		private void butEncryptionTestFile_Click(object sender,EventArgs e) {
			System.Windows.Forms.FolderBrowserDialog fbd=new System.Windows.Forms.FolderBrowserDialog();
			fbd.SelectedPath=AppDomain.CurrentDomain.BaseDirectory;
			if(fbd.ShowDialog()!=System.Windows.Forms.DialogResult.OK) {
				return;
			}
			//Create a logger file to read afterwards
			FileInfo logger=new FileInfo("ecryption-res.txt");
			DirectoryInfo directory=new DirectoryInfo(fbd.SelectedPath);
			FileInfo[] files=directory.GetFiles("*.*",SearchOption.AllDirectories);
			try {
				foreach(FileInfo file in files) {
					string original=File.ReadAllText(file.FullName);
					encryptionUnitTest(logger.FullName,original,false,false);
					encryptionUnitTest(logger.FullName,original,true,false);
					encryptionUnitTest(logger.FullName,original,false,true);
					encryptionUnitTest(logger.FullName,original,true,true);
				}
				MessageBox.Show("Encrypted "+files.Length+" files.\r\n\r\nSee file: "+logger.FullName);
			}
			catch(Exception ex) {
				MessageBox.Show(ex.Message);
			}
		}

		private void butEncryptionTestUnit_Click(object sender,EventArgs e)
		{

			try
			{
				// Next(10,100) gives 10 to 99 encrypt-only round trips of the negotiator test
				// data.
				int iterations=_random.Next(10,100);
				//Create created a logger file that logs the lengths
				FileInfo logger=new FileInfo("ecryption-res.txt");
				for(int i=0;i<iterations;i++)
				{
					string original=this.textBoxNegotiatorData.Text;
					encryptionUnitTest(logger.FullName,original,false,true);
				}
				MessageBox.Show("Ran "+iterations+" iterations.\r\n\r\nSee file: "+logger.FullName);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
		}

		/// <summary>
		/// The button text is the state. "Run Listener" starts a listener, "Stop Listener" asks it
		/// to stop, and "Stopping Listener..." matches neither branch until
		/// Listener_ThreadDoneUnsafe restores the text.
		/// </summary>
		private void butRunListener_Click(object sender,EventArgs e)
		{
			try
			{
				string buttonText=this.butRunListener.Text;
				if(buttonText=="Run Listener")
				{
					// All validating inputs are read before the button text changes, so a bad
					// value throws with the button still showing "Run Listener".
					int listenerPort=this._listenerPort;
					string listenerTestData=this._listenerTestData;
					string spoofListenerIP=this._spoofListenerIP;
					int socketTimeoutMS=this._socketTimeoutMS;
					this.butRunListener.Text="Stop Listener";
					if(this._listenerThread!=null)
					{
						throw new Exception("Listener thread already running");
					}
					// The static ListenerThread settings are assigned after the instance is built
					// but before its Run starts on the new thread.
					this._listenerThread=new ListenerThread(new ListenerStatusArgs(NewStatusSafe),new EventHandler(Listener_ThreadDoneSafe));
					ListenerThread.ListenerPort=listenerPort;
					ListenerThread.ListenerTestData=listenerTestData;
					ListenerThread.SpoofListenerIP = spoofListenerIP;
					ListenerThread.SocketTimeoutMS=socketTimeoutMS;
					ListenerThread.ValidateListenerWithHQ=this.checkBoxHqHeartbeat.Checked;
					Thread thread=new Thread(new ThreadStart(this._listenerThread.Run));
					thread.Name="Listener Thread";
					this.comboBoxListenerPublicIP.Enabled=false;
					this.textBoxSpoofListenerIP.Enabled = false;
					//Start service
					thread.Start();
				}
				else if(buttonText=="Stop Listener")
				{
					this.butRunListener.Text="Stopping Listener...";
					if(this._listenerThread==null)
					{
						throw new Exception("Listener thread already stopped");
					}
					// Only requests the stop. The reset of form state arrives later through
					// Listener_ThreadDoneSafe.
					this._listenerThread.Stop();
				}
				this.SetTitleText();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void butDbInfo_Click(object sender,EventArgs e) {
			MessageBox.Show(DbConnection.GetConnectionInfo(DbConnection.QuareViaConfigFile));
		}
		
		private void butClearStatus_Click(object sender,EventArgs e)
		{
			this.textBoxNegotiatorStatus.Text="";
			this.textBoxListenerStatus.Text="";
			this._negotiatorStatus="";
			this._listenerStatus="";
		}

		private void butGetListenerPortFromDB_Click(object sender,EventArgs e)
		{
			try
			{
				// InitListener has to run before PrefC can be read. Setting the port text then
				// raises textBoxListenerPort_TextChanged, which pushes the port to ListenerThread.
				CalmeFen.InitWebCore.InitListener(ODFileUtils.CombinePaths(AppDomain.CurrentDomain.BaseDirectory,"EHR.dll"),AppDomain.CurrentDomain.BaseDirectory);
				this.textBoxListenerPort.Text=PrefC.GetInt(PrefName.ListenerPort).ToString();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// All inputs are read and validated before any control is locked, so a bad value shows a
		/// message and leaves the form editable with no thread started.
		/// </summary>
		private void StartNegotiatorTest(bool runOnlyOnce)
		{
			try
			{
				if(this.IsNegotiatorRunning)
				{
					throw new Exception("Test already running");
				}
				this._startTestTime=DateTime.Now;
				int negotiatorThreads=this._concurrentTestThreads;
				string testData=this._negotiatorTestData;
				string ip=this._publicListenerIP;
				int port=this._listenerPort;
				int connectionRequestTimeoutMS=this._connectionRequestTimeoutMS;
				int socketTimeoutMS=this._socketTimeoutMS;
				int transmissionTimeoutMS=this._transmissionTimeoutMS;
				int threadFreqMS=this._testThreadFeqMS;
				this.textBoxTestThreadFeqMS.ReadOnly=true;
				this.comboBoxListenerPublicIP.Enabled=false;
				this.textBoxListenerPort.ReadOnly=true;
				this.textBoxSocketTimeoutSec.ReadOnly=true;
				this.textBoxTransmissionTimeoutSec.ReadOnly=true;
				this.textBoxConcurrentTestThreads.ReadOnly=true;
				checkBoxEncrypt.Enabled=false;
				checkBoxCompress.Enabled=false;
				checkBoxRequireEcho.Enabled=false;
				// Every thread gets its own inputs object and results tracker but the same
				// settings. A count of zero or less starts no thread and leaves _negotiators
				// empty.
				for(int i=0;i<negotiatorThreads;i++)
				{
					// Every value was validated above, before the inputs were locked.
					var data=new NegotiatorTestInputs(
						testData:testData,
						ip:ip,
						port:port,
						connectionRequestTimeoutMS:connectionRequestTimeoutMS,
						socketTimeoutMS:socketTimeoutMS,
						transmissionTimeoutMS:transmissionTimeoutMS,
						threadFreqMS:threadFreqMS,
						encrypt:this._encryptTransmission,
						compress:this._compressTransmission,
						requireEcho:this._requireEcho,
						runOnlyOnce:runOnlyOnce);
					var results=new NegotiatorTestResults(
						new ListenerStatusArgs(NewStatusSafe),
						new EventHandler(NegotiatorTestResults_Done_Safe),
						new EventHandler(NegotiatorTestResults_Pass),
						new EventHandler(NegotiatorTestResults_Fail),
						new EventHandler(NegotiatorTestResults_EchoFail));
					Thread thread=new Thread(new ParameterizedThreadStart(results.RunNegotiatorTest));
					thread.Name="Negotiator Test Thread";
					// The tracker is added before its thread starts, so its done callback always
					// finds it in the list.
					this._negotiators.Add(results);
					thread.Start(data);
				}
				this.SetTitleText();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Only signals each thread's quit event. A thread finishes its current transaction before
		/// it exits and reports done.
		/// </summary>
		private void StopNegotiator()
		{
			//Set the flags to cause test thread to finalize and quit
			foreach(NegotiatorTestResults thread in this._negotiators)
			{
				thread.Quit();
			}
		}

		private void butRunTest_Click(object sender,EventArgs e)
		{
			// Pressing the button while threads run requests a stop. The text goes back to "Run
			// Test" when the last thread reports done.
			if(this.IsNegotiatorRunning)
			{
				this.butRunTest.Text="Stopping Test...";
				this.StopNegotiator();
				return;
			}
			this.butRunTest.Text="Stop Test";
			StartNegotiatorTest(runOnlyOnce: false);
		}

		private void butReset_Click(object sender,EventArgs e)
		{
			this.ResetTestResults();
			// Restarting the clock makes the next pass-per-second figure count only passes made
			// after the reset. The tick handler is called directly so the boxes update at once.
			this._startTestTime=DateTime.Now;
			this.timerRefreshTestResults_Tick(this,new EventArgs());
		}

		private void checkBoxEndTransmissionPremature_CheckedChanged(object sender,EventArgs e)
		{
			ListenerThread.EndPremature=this.checkBoxEndTransmissionPremature.Checked;
		}

		private void checkBoxHqHeartbeat_CheckedChanged(object sender,EventArgs e) {
			ListenerThread.ValidateListenerWithHQ=this.checkBoxHqHeartbeat.Checked;
			// Turning the check on initializes the web core first. On failure the static flag and
			// the checkbox are both rolled back, and unchecking re-enters this handler with the
			// flag false, so init is not retried.
			if(ListenerThread.ValidateListenerWithHQ) { //if turning on the HQ validation
				try {
					CalmeFen.InitWebCore.InitListener(ODFileUtils.CombinePaths(AppDomain.CurrentDomain.BaseDirectory,"EHR.dll"),AppDomain.CurrentDomain.BaseDirectory);
				}
				catch(Exception ex) {
					ListenerThread.ValidateListenerWithHQ=false;
					MessageBox.Show(ex.Message);
					this.checkBoxHqHeartbeat.Checked=false;
				}
			}
			SetTitleText();
		}

		private void checkBoxUseDatabase_CheckedChanged(object sender,EventArgs e) {
			ListenerThread.UseDatabase=this.checkBoxUseDatabase.Checked;
			if(ListenerThread.UseDatabase) { //if turning on the database validation
				try {
					CalmeFen.InitWebCore.InitListener(ODFileUtils.CombinePaths(AppDomain.CurrentDomain.BaseDirectory,"EHR.dll"),AppDomain.CurrentDomain.BaseDirectory);
				}
				catch(Exception ex) {
					ListenerThread.UseDatabase=false;
					MessageBox.Show(ex.Message);
					this.checkBoxUseDatabase.Checked=false;
				}
			}
			SetTitleText();
		}

		private void butThreadLockTest_Click(object sender, EventArgs e) {
			//No code
		}

		/// <summary>
		/// Runs every second, after Reset, and after each negotiator thread finishes. Yield uses
		/// format P4, so 3 passes out of 4 shows as 75.0000 % (exact format depends on culture).
		/// </summary>
		private void timerRefreshTestResults_Tick(object sender,EventArgs e)
		{
			//Refresh fail/pass/yield from DTO object
			int pass=this.PassCount;
			int fail=this.FailCount;
			int total=this.TotalCount;
			int tmpEchoFail=this.EchoFailCount;
			this.textBoxPassed.Text=pass.ToString();
			this.textBoxFailed.Text=fail.ToString();
			this.textBoxEchoFailed.Text=tmpEchoFail.ToString();
			if(total>0)
			{
				this.textBoxYield.Text=((Double)pass/(Double)total).ToString("P4");
			}
			else
			{
				this.textBoxYield.Text="0";
			}
			//Refresh logs
			if(String.Compare(this.textBoxNegotiatorStatus.Text,this._negotiatorStatus)!=0)
			{
				// The box is only reassigned when the buffer differs, so the caret and scroll
				// position are not reset on every tick.
				this.textBoxNegotiatorStatus.Text=this._negotiatorStatus;
				this.textBoxNegotiatorStatus.SelectionStart = this.textBoxNegotiatorStatus.Text.Length;
				this.textBoxNegotiatorStatus.ScrollToCaret();
			}
			if(String.Compare(this.textBoxListenerStatus.Text,this._listenerStatus)!=0)
			{
				this.textBoxListenerStatus.Text=this._listenerStatus;
				this.textBoxListenerStatus.SelectionStart=this.textBoxListenerStatus.Text.Length;
				this.textBoxListenerStatus.ScrollToCaret();
			}

			//Pass Per Second
			Double passPerSec=0;
			// Passes divided by seconds since _startTestTime, rounded to three places; for example
			// 120 passes in 60 seconds shows 2.
			passPerSec=Math.Round(pass/DateTime.Now.Subtract(this._startTestTime).TotalSeconds,3);
			this.textBoxPassPerSec.Text=passPerSec.ToString();
		}

		private void textBoxListenerData_TextChanged(object sender,EventArgs e)
		{
			try
			{
				// Runs on every keystroke, so clearing the box shows the validation message at
				// once and leaves the previous value in ListenerThread.
				ListenerThread.ListenerTestData=this._listenerTestData;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void textBoxSocketTimeoutMS_TextChanged(object sender,EventArgs e)
		{
			try
			{
				ListenerThread.SocketTimeoutMS=this._socketTimeoutMS;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void textBoxListenerPort_TextChanged(object sender,EventArgs e)
		{
			try
			{
				ListenerThread.ListenerPort=this._listenerPort;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		/**
		 * Handles the print status messages.
		 * */
		private void NewStatusSafe(LogLevel logLevel,MessageFrom from,string status,string dataContext)
		{
			try {
				this.BeginInvoke(new ListenerStatusArgs(this.NewStatusUnsafe),logLevel,from,status,dataContext);
			} catch { //Window must be closing, so safe to catch all
			}
		}
		private void NewStatusUnsafe(LogLevel logLevel, MessageFrom from, string status, string dataContext) {
			// Higher enum values are treated as more verbose. With Error selected, anything above
			// Error is dropped.
			if(this._logLevel<logLevel) {
				return;
			}
			// Client messages go to the negotiator buffer and server messages to the listener
			// buffer, joined with CRLF. Any other source starts from an empty string and is only
			// written to Logger.
			string target="";
			if(from==MessageFrom.client)        target=this._negotiatorStatus;
			else if(from==MessageFrom.server)     target=this._listenerStatus;
			if(!String.IsNullOrEmpty(target))	target+="\r\n";
			target+=status;
			//Check max buffer size
			if(target.Length>this._maxLogLength) {
				// Keeps the last _maxLogLength characters and then drops everything up to the
				// first newline. For example, with a limit of 10, "abc\r\ndefgh\r\nij" becomes
				// "\ndefgh\r\nij" and then "defgh\r\nij". If no newline remains, IndexOf returns
				// -1, so nothing more is cut.
				target=target.Substring(target.Length-this._maxLogLength,this._maxLogLength);//Trimoff first chars
				int j=target.IndexOf("\n")+1;
				target=target.Substring(j,target.Length-j);//Ensure trimmed full lines only
			}
			//Update target...
			if(from==MessageFrom.client) this._negotiatorStatus=target;
			else if(from==MessageFrom.server) this._listenerStatus=target;
			Logger.WriteLine(status,from.ToString());
		}

		private void Listener_SocketTimeoutChangedSafe(object sender,EventArgs e) {
			try
			{
				this.BeginInvoke(new EventHandler(this.Listener_SocketTimeoutChangedUnsafe),sender,e);
			}
			catch(Exception ex)
			{
				//Window must be closing, so safe to catch
			}
		}

		/// <summary>
		/// Writing the box raises textBoxSocketTimeoutMS_TextChanged, which writes the value back
		/// to ListenerThread in whole seconds. For example, 2500 ms becomes "2" and then 2000 ms.
		/// </summary>
		private void Listener_SocketTimeoutChangedUnsafe(object sender, EventArgs e) {
			this.textBoxSocketTimeoutSec.Text=(ListenerThread.SocketTimeoutMS/1000).ToString();
		}

		private void Listener_ThreadDoneSafe(object sender, EventArgs e)
		{
			try
			{
				this.BeginInvoke(new EventHandler(this.Listener_ThreadDoneUnsafe),sender,e);
			}
			catch(Exception ex)
			{
				//ignore any cross thread issues caused by kill
			}
		}

		/// <summary>
		/// Clearing the field is what lets Run Listener start a new thread, since the click handler
		/// refuses while it is non-null.
		/// </summary>
		private void Listener_ThreadDoneUnsafe(object sender,EventArgs e)
		{
			this._listenerThread=null;
			this.butRunListener.Text="Run Listener";
			this.comboBoxListenerPublicIP.Enabled=true;
			this.textBoxSpoofListenerIP.Enabled = true;
			this.SetTitleText();
		}

		/// <summary>
		/// Each stop is only requested. The form does not wait for the threads to finish.
		/// </summary>
		private void FormDebugListener_FormClosing(object sender,FormClosingEventArgs e)
		{
			if(_threadHeartbeat!=null) {
				_threadHeartbeat.QuitAsync();
			}
			//Shutdown listener if running. Prevent orphaned threads.
			if(this._listenerThread!=null)
			{
				this._listenerThread.Stop();
			}
			//Shutdown negotiator if running. Prevent orphaned threads.
			this.StopNegotiator();
		}

		private void NegotiatorTestResults_Done_Safe(object sender,EventArgs e)
		{
			try
			{
				this.BeginInvoke(new EventHandler(this.NegotiatorTestResults_Done_Unsafe),sender,e);
			}
			catch(Exception ex)
			{
				//ignore any cross thread issues caused by kill
			}
		}
		/// <summary>
		/// Remove finds the tracker through NegotiatorTestResults.Equals, which compares thread
		/// numbers. The inputs are unlocked when any thread finishes, while the button text waits
		/// until the list is empty.
		/// </summary>
		private void NegotiatorTestResults_Done_Unsafe(object sender,EventArgs e)
		{
			this._negotiators.Remove((NegotiatorTestResults)sender);
			if(!this.IsNegotiatorRunning)
			{
				this.butRunTest.Text="Run Test";
			}
			this.textBoxTestThreadFeqMS.ReadOnly=false;
			this.comboBoxListenerPublicIP.Enabled=true;
			this.textBoxListenerPort.ReadOnly=false;
			this.textBoxSocketTimeoutSec.ReadOnly=false;
			this.textBoxTransmissionTimeoutSec.ReadOnly = false;
			this.textBoxConcurrentTestThreads.ReadOnly = false;
			checkBoxEncrypt.Enabled=true;
			checkBoxCompress.Enabled=true;
			checkBoxRequireEcho.Enabled=true;
			this.timerRefreshTestResults_Tick(this,new EventArgs());
			this.SetTitleText();
		}
		private void NegotiatorTestResults_Pass(object sender,EventArgs e)
		{
			try
			{
				// Runs on a worker thread. The increment is a locked get followed by a locked set.
				this.PassCount++;
			}
			catch(Exception ex)
			{
				//ignore any cross thread issues caused by kill
			}
		}
		private void NegotiatorTestResults_Fail(object sender,EventArgs e)
		{
			try
			{
				this.FailCount++;
			}
			catch(Exception ex)
			{
				//ignore any cross thread issues caused by kill
			}
		}
		private void NegotiatorTestResults_EchoFail(object sender,EventArgs e)
		{
			try
			{
				this.EchoFailCount++;
			}
			catch(Exception ex)
			{
				//ignore any cross thread issues caused by kill
			}
		}
		
		/// <summary>
		/// Opens a folder picker starting in the Logger folder under the app directory and passes
		/// the choice to Logger.ParseLogs.
		/// </summary>
		private void butParseLogs_Click(object sender,EventArgs e)
		{
			try
			{
				System.Windows.Forms.FolderBrowserDialog fbd=new System.Windows.Forms.FolderBrowserDialog();
				fbd.SelectedPath=ODFileUtils.CombinePaths(AppDomain.CurrentDomain.BaseDirectory,"Logger");
				fbd.ShowNewFolderButton=false;
				if(fbd.ShowDialog()!=System.Windows.Forms.DialogResult.OK)
				{
					return;
				}
				Logger.ParseLogs(fbd.SelectedPath);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		private void butManager_Click(object sender, EventArgs e) {
		}

		/// <summary>
		/// A running heartbeat is stopped with QuitSync, which waits up to 10000 ms. The button
		/// stays disabled until OnHeartbeatStopped re-enables it.
		/// </summary>
		private void butRunHeartbeat_Click(object sender,EventArgs e)
		{
			if(_threadHeartbeat!=null) {
				butRunHeartbeat.Text="Stopping...";
				butRunHeartbeat.Enabled=false;
				_threadHeartbeat.QuitSync(10000); //10 seconds
				return;
			}
			butRunHeartbeat.Text="Stop Heartbeat Stress Test";
			// RunHeartbeat is the worker given to ODThread, and OnHeartbeatStopped is registered
			// to run when it exits.
			_threadHeartbeat=new ODThread(100,RunHeartbeat);
			_threadHeartbeat.AddExitHandler(OnHeartbeatStopped);
			_threadHeartbeat.Start(true);
		}

		/// <summary>
		/// Each call validates once, using the spoofed IP. Any exception is recorded, and the
		/// finally block reports every outcome.
		/// </summary>
		private void RunHeartbeat(ODThread thread) {
			bool isComputerName=false;
			bool isValid=false;
			bool isHQError=false;
			string errorMessage="";
			try {
				int patNum=0;
				int serialNumber=0;
				bool resultFlag=false;
				InitWebCore.ValidateListenerService(Assembly.GetExecutingAssembly().GetName().Version,
					_spoofListenerIP,
					out patNum,
					out serialNumber,
					out isComputerName,
					out resultFlag);
				isValid=true;
			}
			catch(Exception ex) {
				errorMessage=ex.Message;
				// Out arguments are written through to these locals, so a value set before the
				// throw is still seen here. The error counts as an HQ error unless isComputerName
				// had been set to true.
				if(isComputerName==true) {
					isHQError=false;
				}
				else {
					isHQError=true;
				}
			}
			finally {
				OnHeartbeatResults(time:DateTime.Now,
					isValid:isValid,
					isHQError:isHQError,
					errorMessage:errorMessage);
			}
		}

		/// <summary>
		/// The button reset is marshalled to the UI thread, but the field is cleared here on the
		/// exiting thread.
		/// </summary>
		private void OnHeartbeatStopped(ODThread thread) {
			try {
				this.BeginInvoke((MethodInvoker)delegate () {
					butRunHeartbeat.Text="Start Heartbeat Stress Test";
					butRunHeartbeat.Enabled=true;
				});
			}
			catch {
			}
			_threadHeartbeat=null;
		}

		private void OnHeartbeatResults(DateTime time,bool isValid,bool isHQError,string errorMessage) {
			try {
				// The CSV header goes out when the Heartbeat log file does not yet exist, even if
				// the current result is valid.
				if(!Logger.SingleFileLoggerExists("Heartbeat")) {
					Logger.WriteLine("Timestamp,Date,Hour,Minute,TimeBucket,IsValid,IsHQError,ErrorMessage","Heartbeat",true,false);
				}
				if(isValid) {
					return;
				}
				// Only failures get a row. A time of 14:05:09.123 gives Hour 14, Minute 05 and
				// TimeBucket 14:05.
				Logger.WriteLine(
					time.ToString("MM/dd/yyyy HH:mm:ss.fff")+","+
					time.ToString("MM/dd/yyyy")+","+
					time.ToString("HH")+","+
					time.ToString("mm")+","+
					time.ToString("HH:mm")+","+
					(isValid==true?"YES":"NO")+","+
					(isHQError==true?"YES":"NO")+","+
					errorMessage,
					"Heartbeat",true,false);
			}
			catch {
			}
		}

		/// <summary>
		/// Returns true or false if should or shouldn't based on percentage.
		///  25 = 25%
		/// </summary>
		private static bool GetRandomBool(int percentChanceOfTrue) {
			if(percentChanceOfTrue<=0) {
				return false;
			}
			else if(percentChanceOfTrue>=100) {
				return true;
			}
			// Next(1,101) returns 1 to 100. With 25, the values 1 to 25 give true, a 25 in 100
			// chance.
			return _random.Next(1,101)<=percentChanceOfTrue;
		}

		#region Make Query Strings
		private void butMakeWebSchedQueryString_Click(object sender,EventArgs e) {
			// Fills in a sample argument string for the Generate button.
			this.textQueryStringArgs.Text="?RSID=31363732&RID=31&C=1264";
		}

		private void butMakeMobileWebQueryString_Click(object sender,EventArgs e) {
			this.textQueryStringArgs.Text="?MID=6290";
		}

		private void butMakePatientPortalQueryString_Click(object sender,EventArgs e) {
			this.textQueryStringArgs.Text="?ID=6290";
		}
		#endregion Make Query Strings
		#region Negotiator test
		/// <summary>
		/// This is not really thread safe.  Need to have form invoke any changes to data members.
		/// But since form is what invokes all events, momentum is less dangerous.
		/// </summary>
		class NegotiatorTestResults
		{
			/// <summary>
			/// Per-instance lock, taken around the thread-number assignment and in Equals.
			/// </summary>
			private object _lock=new object();
			/// <summary>
			/// Static, so each tracker takes the next number starting from 1. The number names its
			/// report file and is what Equals compares.
			/// </summary>
			private static int _masterCount=0;
			private int _threadNum=0;
			/// <summary>
			/// Set by Quit. The run loop waits on it between transactions, so a stop cuts the wait
			/// short.
			/// </summary>
			private ManualResetEvent _quitNegotiatorTestEvent=new ManualResetEvent(false);
			private NegotiatorTestInputs _inputs=default(NegotiatorTestInputs);
			private DateTime _start;
			private DateTime _end;
			private int _passed;
			private int _failed;
			private int _echoFailed;
			/// <summary>
			/// Maps each distinct error text to the times it occurred, for the report's frequency
			/// section.
			/// </summary>
			private Dictionary<string,List<DateTime>> _errorCount=new Dictionary<string,List<DateTime>>();
			/// <summary>
			/// Keyed by time, so two errors logged at the same DateTime keep only the later one.
			/// </summary>
			private SortedDictionary<DateTime,string[]> _errors=new SortedDictionary<DateTime,string[]>();
			private SortedDictionary<DateTime,double> _connectionWarnings=new SortedDictionary<DateTime,double>();
			private ListenerStatusArgs _onStatus;
			private EventHandler _onDone;
			private EventHandler _onPass;
			private EventHandler _onFail;
			private EventHandler _onEchoFail;
			private const string Separator="=================================================================================================================================";
			public NegotiatorTestResults(ListenerStatusArgs onStatus,EventHandler onDone,EventHandler onPass,EventHandler onFail,EventHandler onEchoFail)
			{
				lock(_lock)
				{
					this._threadNum=_masterCount=_masterCount+1;
				}
				this._onStatus=onStatus;
				this._onDone=onDone;
				this._onPass=onPass;
				this._onFail=onFail;
				this._onEchoFail=onEchoFail;
			}

			/// <summary>
			/// A message like "Long connection wait: 8.1281706" is split on ':', and its second
			/// part becomes a connection warning instead of an error. If that part does not parse,
			/// the message falls through and is counted as a normal error.
			/// </summary>
			private void Error(string error,string dataContext,DateTime dateTime)
			{
				if(error.Contains("Long connection wait"))
				{
					//Long connection wait: 8.1281706
					string[] eArray=error.Split(':');
					double num=0;
					if(eArray!=null && eArray.Length>=2 && double.TryParse(eArray[1].Trim(),out num))
					{
						this._connectionWarnings[dateTime]=num;
						return;
					}
				}
				List<DateTime> dates=null;
				if(!this._errorCount.TryGetValue(error,out dates))
				{
					dates=new List<DateTime>();
				}
				dates.Add(dateTime);
				this._errorCount[error]=dates;
				this._errors[dateTime]=new string[] {error,""};
			}
			/// <summary>
			/// Resets the timing and counters for a new run. _end is set to MaxValue until End
			/// records the real finish time.
			/// </summary>
			private void Start(NegotiatorTestInputs inputs)
			{
				this._start=DateTime.Now;
				this._end=DateTime.MaxValue;
				this._inputs=inputs;
				this._echoFailed=0;
				this._errorCount.Clear();
				this._errors.Clear();
				this._failed=0;
				this._passed=0;
			}
			/// <summary>
			/// Writes the report to the client log directory. The file name holds the start time,
			/// end time and the thread number padded to three digits, so 7 becomes "007". A write
			/// failure shows a message box from the worker thread.
			/// </summary>
			private void End()
			{
				this._end=DateTime.Now;
				string path=ODFileUtils.CombinePaths(
					Logger.GetDirectory(MessageFrom.client.ToString()),
					"Negotiator Test Results "+this._start.ToString("MM-dd-yyyy HH-mm-ss")+" to "+this._end.ToString("MM-dd-yyyy HH-mm-ss")+"-- "+this._threadNum.ToString("D3")+" -- .txt");
				try
				{
					using(StreamWriter writer=new StreamWriter(path))
					{
						writer.Write(this.GetOutput());
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show("Failed to generate output file at: "+path+"\r\nError: "+ex.Message);
				}
			}
			/// <summary>
			/// Keeps the per-thread tally for the report and raises the form's pass callback, which
			/// updates the shared counters.
			/// </summary>
			private void Pass()
			{
				this._passed=this._passed+1;
				this._onPass(this,new EventArgs());
			}
			private void Fail()
			{
				this._failed=this._failed+1;
				this._onFail(this,new EventArgs());
			}
			private void EchoFail()
			{
				this._echoFailed=this._echoFailed+1;
				this._onEchoFail(this,new EventArgs());
			}
			private int TotalTransmissions { get { return this._passed+this._failed; } }
			/// <summary>
			/// Builds the plain-text report. Percentages use four decimal places, and the
			/// echo-failed share is taken over passes because echo failures are only checked after
			/// a pass. Transmissions per second divides passes plus failures by the run length; for
			/// example 600 in 300 seconds gives 2.
			/// </summary>
			private string GetOutput()
			{
				StringBuilder msg=new StringBuilder();
				NumberFormatInfo nfi=new NumberFormatInfo();
				nfi.PercentDecimalDigits=4;
				msg.AppendLine("Test Range: "+this._start.ToString("dd/MM/yyyy h:mm:ss tt").ToUpper()+" - "+this._end.ToString("dd/MM/yyyy h:mm:ss tt").ToUpper()+" ("+this._end.Subtract(this._start).TotalHours.ToString("N3")+" hours)");
				msg.AppendLine("Log Output: "+Logger.GetDirectory(MessageFrom.client.ToString()));
				msg.AppendLine();
				msg.AppendLine("Test Inputs:");
				msg.AppendLine(Separator);
				msg.AppendLine("Remote Listener End Point: "+new IPEndPoint(IPAddress.Parse(this._inputs.IP),this._inputs.Port).ToString());
				msg.AppendLine("Protocol: TCP");
				msg.AppendLine("Socket Timeout (sec): "+TimeSpan.FromMilliseconds(this._inputs.SocketTimeoutMS).TotalSeconds.ToString());
				msg.AppendLine("Transmission Timeout (sec): "+TimeSpan.FromMilliseconds(this._inputs.TransmissionTimeoutMS).TotalSeconds.ToString());
				msg.AppendLine("Transmission Frequency (MS): "+this._inputs.ThreadFreqMS.ToString());
				msg.AppendLine("Test Data Size: ~"+this._inputs.TestData.Length.ToString()+" bytes");
				msg.AppendLine("Transmissions: "+this.TotalTransmissions.ToString());
				string passed="Passed: "+this._passed.ToString();
				string failed="Failed: "+this._failed.ToString();
				string echofailed="Echo Failed: "+this._echoFailed.ToString();
				if(this.TotalTransmissions>0)
				{
					passed+=" ("+((Double)this._passed/(Double)this.TotalTransmissions).ToString("P",nfi)+")";
					failed+=" ("+((Double)this._failed/(Double)this.TotalTransmissions).ToString("P",nfi)+")";
				}
				if(this._passed>0)
				{
					echofailed+=" ("+((Double)this._echoFailed/(Double)this._passed).ToString("P",nfi)+")";
				}
				//Pass Per Second
				Double passPerSec=0;
				passPerSec=Math.Round(this.TotalTransmissions/this._end.Subtract(this._start).TotalSeconds,3);
				msg.AppendLine("Transmissions Per Second: "+passPerSec.ToString());
				msg.AppendLine(passed);
				msg.AppendLine(failed);
				msg.AppendLine(echofailed);
				msg.AppendLine("Connection Warnings: "+this._connectionWarnings.Count.ToString());
				msg.AppendLine(Separator);
				msg.AppendLine();
				msg.AppendLine("Frequent Errors:");
				foreach(KeyValuePair<string,List<DateTime>> item in this._errorCount)
				{
					msg.AppendLine(Separator);
					msg.AppendLine("Error: "+item.Key);
					msg.AppendLine("Frequency: "+item.Value.Count.ToString()+" time(s)");
					msg.AppendLine("Explanation: Lookup errror explanation from wiki article [[portal.example Error Codes]]. If not found then have engineering research the error and update the wiki.");
					msg.AppendLine(Separator);
					msg.AppendLine();
				}
				msg.AppendLine();
				msg.AppendLine("Errors:");
				msg.AppendLine(Separator);
				foreach(KeyValuePair<DateTime,string[]> item in this._errors)
				{
					if(item.Value==null)
					{
						continue;
					}
					if(item.Value.Length>=1)
					{
						msg.AppendLine(item.Key.ToString("MM/dd/yy HH:mm:ss:fff")+"\t"+item.Value[0]);
					}
					msg.AppendLine(Separator);
				}
				msg.AppendLine(Separator);
				msg.AppendLine();
				msg.AppendLine("Long Connection Attempts:");
				msg.AppendLine(Separator);
				foreach(KeyValuePair<DateTime,double> item in this._connectionWarnings)
				{
					msg.AppendLine(item.Key.ToString("MM/dd/yy HH:mm:ss:fff")+"\t"+item.Value.ToString());
				}
				msg.AppendLine(Separator);
				return msg.ToString();
			}
			/// <summary>
			/// Two trackers are equal when they carry the same thread number.
			/// </summary>
			public override bool Equals(object obj)
			{
				lock(_lock)
				{
					return obj is NegotiatorTestResults && ((NegotiatorTestResults)obj)._threadNum==this._threadNum;
				}
			}
			/// <summary>
			/// Error-level messages are recorded for the report before they are forwarded to the
			/// form.
			/// </summary>
			private void Status(LogLevel logLevel, MessageFrom from,string status,string dataContext)
			{
				//Error mechanism of this class
				if(logLevel==LogLevel.Error)
				{
					this.Error(status,dataContext,DateTime.Now);
				}
				this._onStatus(logLevel,from,status,dataContext);
			}
			/// <summary>
			/// Run on a BackgroundWorker thread or true thread.  Don't call on UI thread.
			/// </summary>
			public void RunNegotiatorTest(object o)
			{
				try
				{
					if(o==null || !(o is NegotiatorTestInputs))
					{
						throw new Exception("RunNegotiatorTest inputs inavlid");
					}
					NegotiatorTestInputs data=(NegotiatorTestInputs)o;
					int iteration=1;
					Start(data);
					do
					{
						string response="";
						string input=(iteration++).ToString()+" -- "+data.TestData;
						try
						{
							CalmeFen.DtoNegotiator negotiator=new
								CalmeFen.DtoNegotiator(
								data.IP,
								data.Port,
								data.ConnectionRequestTimeoutMS,
								data.SocketTimeoutMS,
								data.TransmissionTimeoutMS,
								encryptTransmission:data.EncryptTransmission,
								compressTransmission:data.CompresssTransmission,
								requireEcho:data.RequireEcho,
								onStatus: new ListenerStatusArgs(this.Status));
							response=negotiator.ProcessNegotiatorTransaction(input);
							this.Pass();
							if(data.RequireEcho && input!=response)
							{
								this.EchoFail();
							}
						}
						catch(Exception ex)
						{
							this.Fail();
						}
					} while(!data.RunOnlyOnce && !this._quitNegotiatorTestEvent.WaitOne(data.ThreadFreqMS));
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
					return;
				}
				finally
				{
					// Runs even when the inputs were invalid, so every started thread writes a
					// report and tells the form it is done.
					this.End();
					this._onDone(this,new EventArgs());
				}
			}
			public void Quit()
			{
				this._quitNegotiatorTestEvent.Set();
			}
		}

		/// <summary>
		/// Holds the settings passed as the object argument to RunNegotiatorTest, which rejects
		/// anything of another type.
		/// </summary>
		class NegotiatorTestInputs
		{
			public int Port=0;
			public int ConnectionRequestTimeoutMS=0;
			public int SocketTimeoutMS=0;
			public int TransmissionTimeoutMS=0;
			public int ThreadFreqMS=0;
			public bool RunOnlyOnce=false;
			public bool EncryptTransmission=false;
			public bool CompresssTransmission=false;
			public bool RequireEcho=false;
			public string TestData="";
			public string IP="";
			public NegotiatorTestInputs(string testData,string ip,int port,int connectionRequestTimeoutMS,int socketTimeoutMS,int transmissionTimeoutMS,int threadFreqMS,bool encrypt,bool compress,bool requireEcho,bool runOnlyOnce)
			{
				this.TestData=testData;
				this.IP=ip;
				this.Port=port;
				this.ConnectionRequestTimeoutMS=connectionRequestTimeoutMS;
				this.SocketTimeoutMS=socketTimeoutMS;
				this.TransmissionTimeoutMS=transmissionTimeoutMS;
				this.ThreadFreqMS=threadFreqMS;
				this.RunOnlyOnce=runOnlyOnce;
				this.EncryptTransmission=encrypt;
				this.CompresssTransmission=compress;
				this.RequireEcho=requireEcho;
			}
		}
		#endregion Negotiator test
	}
}
