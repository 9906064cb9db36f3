/*
 * Shows a modal Windows Forms dialog that downloads recorded audio for one radio over a date range
 * and saves each scheduled program as a WAV file with an XML metadata file, optionally converting
 * it to MP3. The static ShowDialog fills the hidden fields and the date pickers. btnRebuild_Click
 * then fetches the schedule and hands it to a BackgroundWorker. backgroundWorker1_DoWork downloads
 * each appointment over HTTP and reports progress back to the UI thread. Cancellation from the
 * Cancel button or from closing the form goes through CancelExtractOperation, which waits until
 * the worker has finished.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using MultiLang;
using Witness.Common;
using Witness.LocalData;
using Galrovel.Common;
using Galrovel.Common.Remoting;
using Syncfusion.Windows.Forms.Schedule;
using Syncfusion.Schedule;
using ComponentFactory.Krypton.Toolkit;

namespace Witness.WitnessPresenter
{
	public class ExtractWitness : ComponentFactory.Krypton.Toolkit.KryptonForm
	{
		/// <summary>
		/// Dates in the download URL and in the per-day folder name are formatted with this
		/// culture, while the file-name times and the XML use the current culture.
		/// </summary>
		private Galrovel.Common.PersianCulture c = new Galrovel.Common.PersianCulture("fa-IR", true);

		CultureInfo culture;
		string serverName;
		Radio radio;
		string saveDirectory;
		IScheduleDataProvider dataProvider;
		/// <summary>
		/// Written by the worker and read by backgroundWorker1_ProgressChanged to show "n of
		/// total".
		/// </summary>
		int totalItems;
		System.ComponentModel.IContainer components;

		/// <summary>
		/// Placeholders: 0 server, 1 and 2 start date and time, 3 and 4 end date and time, 5 bits
		/// per sample, 6 sample rate, 7 radio ID.
		/// </summary>
		private const string highResUrlTemplate = "http://{0}:4000/shahed_{1}-{2}~{3}-{4}-{5}-{6}.wav?RadioID={7}";



		public ExtractWitness()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Blocks a run whose start date is later than its end date; equal dates are allowed.
		/// </summary>
		private bool ValidateFields()
		{
			if (pdpStart.Value > pdpEnd.Value)
			{
				KryptonMessageBox.Show(this, ml.ml_string(126, "تاريخ آغاز مي بايست قبل از تاريخ پايان باشد"), ml.ml_string(127, "وزودي نامعتبر"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				pdpEnd.Focus();
				return false;
			}

			return true;
		}

		private DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// The worker thread calls this, so Invoke moves the message box to the UI thread and
			// blocks the worker until the user answers.
			return (DialogResult)Invoke(new Func<DialogResult>(() => KryptonMessageBox.Show(this, text, caption, buttons, icon)));
		}

		private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			IScheduleAppointmentList appointments = (IScheduleAppointmentList)e.Argument;
			DbScheduleAppointment scheduleAppointment;
			string url;
			// Produces folder\radioID-title-start~end.wav; for example radio 7 titled X from
			// 08:00:00 to 09:30:00 gives "7-X-08-00-00~09-30-00.wav".
			string format = @"{0}\{4}-{3}-{1}~{2}.wav";
			string folderPath = null;
			string filePath;
			int bytesRead;
			long totalBytesRead = 0;
			// A 1 MiB chunk buffer reused for every download.
			byte[] buffer = new byte[1048576];
			HttpWebRequest webRequest;
			HttpWebResponse webResponse;
			Stream stream;
			FileStream writeStream;
			int count = 0;

			totalItems = appointments.Count;
			DriveInfo saveDrive = new DriveInfo(Path.GetPathRoot(saveDirectory));

			for (int i = 0; i < appointments.Count; i++)
			{
				try
				{
					scheduleAppointment = (DbScheduleAppointment)appointments[i];

					try
					{
						// Appointments with any recorded silence, or longer than four hours, are
						// skipped and not counted; a cancelled service call ends the whole run.
						if (ServiceLocator.Locator.RadiosService.GetSilencesForTimeRange(radio.ID, scheduleAppointment.StartTime, scheduleAppointment.EndTime).Length > 0
							|| scheduleAppointment.EndTime.Subtract(scheduleAppointment.StartTime).TotalHours > 4)
							continue;
					}
					catch (ServiceCallCancelledException)
					{
						break;
					}

					url = string.Format(highResUrlTemplate, serverName, scheduleAppointment.StartTime.ToString("yyyyMMdd", c), scheduleAppointment.StartTime.ToString("HHmmss", c), scheduleAppointment.EndTime.ToString("yyyyMMdd", c), scheduleAppointment.EndTime.ToString("HHmmss", c), scheduleAppointment.BitsPerSample, scheduleAppointment.SampleRate, radio.ID);
					webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
					webResponse = (HttpWebResponse)webRequest.GetResponse();

					// Stops the run when the drive holding saveDirectory cannot hold the whole
					// response.
					if(saveDrive.AvailableFreeSpace <= webResponse.ContentLength)
					{
						ShowMessage(ml.ml_string(231, "فضاي كافي روي ديسك براي ادامه بازسازي وجود ندارد."), ml.ml_string(230, "توقف بازسازي"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					}

					stream = webResponse.GetResponseStream();

					folderPath = saveDirectory + "\\" + scheduleAppointment.StartTime.ToString("yyyy-MM-dd", c);
					if (!Directory.Exists(folderPath))
						Directory.CreateDirectory(folderPath);

					filePath = string.Format(format, folderPath, scheduleAppointment.StartTime.ToString("HH-mm-ss"), scheduleAppointment.EndTime.ToString("HH-mm-ss"), radio.Title, radio.ID);

					writeStream = File.Create(filePath);
					// Reads until the stream is exhausted or cancellation is requested. After the
					// loop, a nonzero bytesRead therefore means the loop was cancelled partway
					// through.
					do
					{
						bytesRead = stream.Read(buffer, 0, buffer.Length);

						if(bytesRead == 0)
						{
							writeStream.Close();
							break;
						}
						totalBytesRead += bytesRead;

						writeStream.Write(buffer, 0, bytesRead);

						Thread.Sleep(5);
						// The appointment index, not a percentage, is passed as progress; the
						// handler adds one for display.
						backgroundWorker1.ReportProgress(i);

					} while (!backgroundWorker1.CancellationPending);

					webResponse.Close();

					// if processing is Cancelled, the program leaves neither its WAV nor an XML.

					if(bytesRead != 0)
					{
						writeStream.Close();
						File.Delete(filePath);
						break;
					}

					CreateXML(folderPath, filePath.Substring(filePath.LastIndexOf('\\') + 1), scheduleAppointment.Subject, scheduleAppointment.UniqueID, scheduleAppointment.StartTime, scheduleAppointment.EndTime);

					string wav2Mp3 = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Wav2Mp3.bat";
					if(File.Exists(wav2Mp3) && scheduleAppointment.ExportMP3)
					{
						ProcessStartInfo startInfo = new ProcessStartInfo();
						startInfo.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
						// Drops the four-character ".wav" to get the base name, so the script
						// receives base.wav, base.mp3 and the bitrate.
						startInfo.Arguments = string.Format("\"{0}.wav\" \"{0}.mp3\" {1}", filePath.Substring(0, filePath.Length - 4), scheduleAppointment.Mp3Bitrate);
						startInfo.FileName = wav2Mp3;
						startInfo.UseShellExecute = false;
						startInfo.CreateNoWindow = true;
						startInfo.RedirectStandardOutput = true;
						Process process = Process.Start(startInfo);
						process.WaitForExit();
					}

					// The WAV is kept only long enough to produce the XML and the MP3 when
					// ExportWav is off.
					if (!scheduleAppointment.ExportWav)
						File.Delete(filePath);

					// Checks for cancelling System
					if(backgroundWorker1.CancellationPending) break;

					// Counts only appointments that reached this point; skipped, failed and
					// cancelled ones are excluded from the result.
					count++;
				}
				catch(WebException wex)
				{
					var response = (HttpWebResponse)(wex.Response);

					// A 406 response whose description contains "No Witness" ends the run without
					// asking. Any other web error lets the user choose to continue with the next
					// appointment.
					if (response != null && response.StatusCode == HttpStatusCode.NotAcceptable && response.StatusDescription.Contains("No Witness") == true)
					{
						ShowMessage(ml.ml_string(128, "ضبط شاهدي براي اين راديو وجود ندارد."), ml.ml_string(26, "عدم امكان"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					}

					if(ShowMessage(ml.ml_string(129, " خطا در هنگام بازسازي برنامه") + i.ToString() + 
						ml.ml_string(131, ". آيا تمايل به ادامه فرايند داريد؟"), ml.ml_string(132, "بروز خطا"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes)
						break;
				}
				catch(Exception exp)
				{
					if (ShowMessage(ml.ml_string(129, " خطا در هنگام بازسازي برنامه") + i.ToString() +
						ml.ml_string(134, ". آيا تمايل به ادامه فرايند داريد؟"), ml.ml_string(132, "بروز خطا"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes)
						break;
				}
			}

			e.Result = count;
		}

		/// <summary>
		/// Writes Metadata/Conductor (start date and time), File (folder, name, duration) and
		/// Program (ID, name) to an XML file that shares the WAV's base name.
		/// </summary>
		private void CreateXML(string directoryPath, string waveFileName, string programName, int programId, DateTime startDate, DateTime endDate)
		{
			XmlDocument doc = new XmlDocument();

			XmlNode metaDataNode = doc.AppendChild(doc.CreateElement("Metadata"));

			XmlNode conductorNode = metaDataNode.AppendChild(doc.CreateElement("Conductor"));

			conductorNode.AppendChild(doc.CreateElement("Date")).InnerText = startDate.ToString("yyyy/MM/dd");
			conductorNode.AppendChild(doc.CreateElement("Time")).InnerText = startDate.ToString("HH:mm:ss");

			XmlNode fileNode = metaDataNode.AppendChild(doc.CreateElement("File"));

			fileNode.AppendChild(doc.CreateElement("Path")).InnerText = directoryPath;
			fileNode.AppendChild(doc.CreateElement("Name")).InnerText = waveFileName;

			TimeSpan duration = endDate.Subtract(startDate);
			// Only the hours, minutes and seconds parts are used. This fits because appointments
			// over four hours are skipped earlier.
			fileNode.AppendChild(doc.CreateElement("Duration")).InnerText =
				string.Format("{0:00}:{1:00}:{2:00}", duration.Hours, duration.Minutes, duration.Seconds);

			XmlNode programNode = metaDataNode.AppendChild(doc.CreateElement("Program"));

			// A non-positive ID is written as an empty element.
			programNode.AppendChild(doc.CreateElement("Id")).InnerText = programId > 0 ? programId.ToString() : string.Empty;
			programNode.AppendChild(doc.CreateElement("Name")).InnerText = programName;

			doc.Save(directoryPath + "\\" + waveFileName.Split('.')[0] + ".xml");
		}

		private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// For example, with totalItems 5, index 2 shows as item 3 of 5.
			this.lblStatus.Text = string.Format(ml.ml_string(136, "استخراج برنامه: {0} از {1}"), e.ProgressPercentage + 1, totalItems);
		}

		private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			progressBar1.Value = 0;

			// e.Result is the count set at the end of DoWork; zero selects the "nothing extracted"
			// message.
			if ((int)e.Result != 0)
				linkLabel1.Text = ml.ml_string(137, "عمليات استخراج پايان يافت.") + ml.ml_string(138, "تعداد برنامه:") + e.Result.ToString();
			else
				linkLabel1.Text = ml.ml_string(139, ".هيچ برنامه اي استخراج نشد");

			linkLabel1.Visible = true;
			progressBar1.Style = ProgressBarStyle.Blocks;
			btnCancel.Enabled = false;
			lblStatus.Visible = false;
			groupBox1.Enabled = true;
		}

		private void btnRebuild_Click(object sender, System.EventArgs e)
		{
			if (ValidateFields() == false)
				return;

			groupBox1.Enabled = false;
			linkLabel1.Visible = false;
			lblStatus.Visible = true;
			btnCancel.Enabled = true;
			progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;

			// Extends the end to 23:59:59 of the chosen day so appointments on the last day are
			// included.
			backgroundWorker1.RunWorkerAsync(dataProvider.GetSchedule(pdpStart.Value.Date, pdpEnd.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59)));
		}

		public static DialogResult ShowDialog(IWin32Window owner, DateTime startDate, DateTime endDate, CultureInfo culture,
			string serverName, Radio radio, string saveDirectory, IScheduleDataProvider dataProvider)
		{
			// The object initializer sets the pickers and hidden fields before the form is shown;
			// DoWork depends on serverName, radio, saveDirectory and dataProvider being set.
			return (new ExtractWitness()
						{
							pdpStart = { Value = startDate.Date },
							pdpEnd = { Value = endDate.Date },
							culture = culture,
							serverName = serverName,
							radio = radio,
							saveDirectory = saveDirectory,
							dataProvider = dataProvider
						}).ShowDialog();
		}

		private void linkLabel1_LinkClicked(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("Explorer.exe", saveDirectory);
		}

		private void ExtractWitness_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if(backgroundWorker1.IsBusy)
			{
				// Answering No keeps the form open and leaves the worker running.
				if(KryptonMessageBox.Show(this, ml.ml_string(34, "سيستم در حال استخراج برنامه است. آيا از خروج و لغو عمليات اطمينان داريد؟"), ml.ml_string(140, "خروج از بخش بازسازي"),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					e.Cancel = true;
					return;
				}

				CancelExtractOperation();
			}
		}

		private void CancelExtractOperation()
		{
			backgroundWorker1.CancelAsync();

			// Messages are pumped while waiting. The worker's Invoke calls and BackgroundWorker's
			// completion both need the UI thread, and IsBusy only becomes false once that
			// completion has run there.
			while (backgroundWorker1.IsBusy)
			{
				Thread.Sleep(200);
				Application.DoEvents();
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(KryptonMessageBox.Show(this, ml.ml_string(141, "سيستم در حال استخراج برنامه است. آيا تمايل به لغو عمليات داريد؟"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				CancelExtractOperation();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtractWitness));
			this.groupBox1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
			this.btnRebuild = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.label1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.pdpStart = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
			this.label3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.btnExit = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.pdpEnd = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
			this.groupBox2 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
			this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.lblStatus = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.linkLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLinkLabel();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1.Panel)).BeginInit();
			this.groupBox1.Panel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2.Panel)).BeginInit();
			this.groupBox2.Panel.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlGroupBox;
			this.groupBox1.Name = "groupBox1";
			// 
			// groupBox1.Panel
			// 
			this.groupBox1.Panel.Controls.Add(this.btnRebuild);
			this.groupBox1.Panel.Controls.Add(this.label1);
			this.groupBox1.Panel.Controls.Add(this.pdpStart);
			this.groupBox1.Panel.Controls.Add(this.label3);
			this.groupBox1.Panel.Controls.Add(this.btnExit);
			this.groupBox1.Panel.Controls.Add(this.pdpEnd);
			this.groupBox1.Values.Heading = resources.GetString("groupBox1.Values.Heading");
			// 
			// btnRebuild
			// 
			resources.ApplyResources(this.btnRebuild, "btnRebuild");
			this.btnRebuild.Name = "btnRebuild";
			this.btnRebuild.Values.Text = resources.GetString("btnRebuild.Values.Text");
			this.btnRebuild.Click += new System.EventHandler(this.btnRebuild_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.Values.Text = resources.GetString("label1.Values.Text");
			// 
			// pdpStart
			// 
			resources.ApplyResources(this.pdpStart, "pdpStart");
			this.pdpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.pdpStart.Name = "pdpStart";
			this.pdpStart.ValueNullable = new System.DateTime(2009, 9, 22, 18, 31, 51, 875);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.label3.Values.Text = resources.GetString("label3.Values.Text");
			// 
			// btnExit
			// 
			resources.ApplyResources(this.btnExit, "btnExit");
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnExit.Name = "btnExit";
			this.btnExit.Values.Text = resources.GetString("btnExit.Values.Text");
			// 
			// pdpEnd
			// 
			resources.ApplyResources(this.pdpEnd, "pdpEnd");
			this.pdpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.pdpEnd.Name = "pdpEnd";
			this.pdpEnd.ValueNullable = new System.DateTime(2009, 9, 22, 18, 31, 51, 890);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.GroupBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlGroupBox;
			this.groupBox2.Name = "groupBox2";
			// 
			// groupBox2.Panel
			// 
			this.groupBox2.Panel.Controls.Add(this.btnCancel);
			this.groupBox2.Panel.Controls.Add(this.lblStatus);
			this.groupBox2.Panel.Controls.Add(this.progressBar1);
			this.groupBox2.Panel.Controls.Add(this.linkLabel1);
			this.groupBox2.Values.Heading = resources.GetString("groupBox2.Values.Heading");
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Values.Text = resources.GetString("lblStatus.Values.Text");
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.MarqueeAnimationSpeed = 300;
			this.progressBar1.Name = "progressBar1";
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Values.Text = resources.GetString("linkLabel1.Values.Text");
			this.linkLabel1.LinkClicked += new System.EventHandler(this.linkLabel1_LinkClicked);
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			// 
			// ExtractWitness
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExtractWitness";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExtractWitness_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.groupBox1.Panel)).EndInit();
			this.groupBox1.Panel.ResumeLayout(false);
			this.groupBox1.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox2.Panel)).EndInit();
			this.groupBox2.Panel.ResumeLayout(false);
			this.groupBox2.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker pdpStart;
		ComponentFactory.Krypton.Toolkit.KryptonLabel label1;
		ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker pdpEnd;
		ComponentFactory.Krypton.Toolkit.KryptonLabel label3;
		ComponentFactory.Krypton.Toolkit.KryptonButton btnExit;
		ComponentFactory.Krypton.Toolkit.KryptonButton btnRebuild;
		/// <summary>
		/// InitializeComponent enables progress reporting and cancellation on this worker, and
		/// DoWork relies on both.
		/// </summary>
		System.ComponentModel.BackgroundWorker backgroundWorker1;
		System.Windows.Forms.ProgressBar progressBar1;
		ComponentFactory.Krypton.Toolkit.KryptonLabel lblStatus;
		ComponentFactory.Krypton.Toolkit.KryptonLinkLabel linkLabel1;
		ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
		ComponentFactory.Krypton.Toolkit.KryptonGroupBox groupBox1;
		ComponentFactory.Krypton.Toolkit.KryptonGroupBox groupBox2;

	}

	
}
