/*
 * A Windows Forms terminal that opens one serial port through CLAllSerial, runs a background
 * thread that reads from it into a ListBox, and writes the compose box text plus a carriage return
 * when the user sends. Choosing a port goes through serialPortInit, which stops the reader, closes
 * and reopens the port, rebuilds the baud rate menu and starts a new reader. The UI thread and the
 * reader thread share m_clserial and the volatile m_readThreadContinue flag. Received text reaches
 * the ListBox only through comListAppend, which moves the work onto the UI thread. readThreadStop
 * runs before the port is closed, both on a port change and when the form closes.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using CLComm;

namespace SimpleCom
{
/// <summary>
/// SimpleCom is a user interface for the CLComm .NET library for CLSerial II
/// and Blade Format serial ports.
///
/// This code initializes a port, then continually reads from the port to
/// append the text to the interface's ListBox, and writes whatever's in the
/// ComboBox in the bottom to the port when the Send button is pressed or the
/// Return key is pressed while the ComboBox is in focus. Selecting an item in
/// the ListBox copies the text to the Compose ComboBox.  Items sent from the
/// Compose ComboBox will be added to the ComboBox's drop down list.
///
/// For Blade Format ports, reads are blocking and are cancelled when the read
/// thread is stopped.
///
/// This program exits when no ports are found, or if the port initialization
/// fails.
///
/// Have fun!
/// </summary>
public class SimpleComUI : Form {
	/// <summary>
	/// One library object shared by the UI thread and the reader thread; serialPortInit reopens it
	/// in place instead of replacing it.
	/// </summary>
	private CLAllSerial m_clserial;

	/// <summary>
	/// Stays null until the first serialPortInit, and readThreadStop returns early while it is
	/// null.
	/// </summary>
	private Thread m_readThread;
	/// <summary>
	/// Volatile so the reader loop sees the UI thread's write of false rather than a cached value.
	/// </summary>
	volatile private bool m_readThreadContinue;

	private ToolStrip toolStrip1;
	private ToolStripDropDownButton serialPortDropDown;
	private ToolStripDropDownButton baudRateDropDown;
	private ListBox comListBox;
	private Button sendButton;
	private FlowLayoutPanel flowLayoutPanel1;
	private TableLayoutPanel tableLayoutPanel1;
	private TableLayoutPanel tableLayoutPanel2;
	private Panel panel1;
	private ToolStripButton clearListButton;
	private ToolStripDropDownButton sendSpecialDropDown;
	private ToolStripMenuItem nullToolStripMenuItem;
	private ToolStripMenuItem startOfHeaderToolStripMenuItem;
	private ToolStripMenuItem startOfTextToolStripMenuItem;
	private ToolStripMenuItem endOfTextToolStripMenuItem;
	private ToolStripMenuItem endOfTransmissionToolStripMenuItem;
	private ToolStripMenuItem enquiryToolStripMenuItem;
	private ToolStripMenuItem acknowledgeToolStripMenuItem;
	private ToolStripMenuItem bellToolStripMenuItem;
	private ToolStripMenuItem backspaceToolStripMenuItem;
	private ToolStripMenuItem horizontalTabulationToolStripMenuItem;
	private ToolStripMenuItem aLineFeedToolStripMenuItem;
	private ToolStripMenuItem bVerticalTabulationToolStripMenuItem;
	private ToolStripMenuItem cFormFeedToolStripMenuItem;
	private ToolStripMenuItem dCarriageReturnToolStripMenuItem;
	private ToolStripMenuItem eShiftOutToolStripMenuItem;
	private ToolStripMenuItem fShiftInToolStripMenuItem;
	private ToolStripMenuItem dataLinkEscapeToolStripMenuItem;
	private ToolStripMenuItem deviceControl1ToolStripMenuItem;
	private ToolStripMenuItem deviceControl2ToolStripMenuItem;
	private ToolStripMenuItem deviceControl3ToolStripMenuItem;
	private ToolStripMenuItem deviceControl4ToolStripMenuItem;
	private ToolStripMenuItem negativeAcknowledgementToolStripMenuItem;
	private ToolStripMenuItem synchronousIdleToolStripMenuItem;
	private ToolStripMenuItem endOfTransmissionBlockToolStripMenuItem;
	private ToolStripMenuItem cancelToolStripMenuItem;
	private ToolStripMenuItem endOfMediumToolStripMenuItem;
	private ToolStripMenuItem aSubstituteToolStripMenuItem;
	private ToolStripMenuItem bEscapeToolStripMenuItem;
	private ToolStripMenuItem cFileSeparatorToolStripMenuItem;
	private ToolStripMenuItem dGroupSeparatorToolStripMenuItem;
	private ToolStripMenuItem eRecordSeparatorToolStripMenuItem;
	private ToolStripMenuItem fUnitSeparatorToolStripMenuItem;
	private ToolStripMenuItem fDeleteToolStripMenuItem;
	private ComboBox comComboBox;
	private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// Setup the UI, querying for port initialization, and startup
	/// </summary>
	public SimpleComUI() {
		InitializeComponent();

		m_clserial = new CLAllSerial();

		/* Underlying ports are initialized in serialPortInit() when this
		 * UI is first created and whenever a new port is selected. This
		 * UI class requires at least one port, though, to start, so if
		 * there's none available, it dies.
		 */
		if (0 == CLAllSerial.GetNumPorts()) {
			// The return skips all port setup, so no reader thread is ever started on this path.
			MessageBox.Show(
				"The system has no CLSerial ports! Aborting.",
				"SimpleCom Initialization Error");
			Close();
			Application.Exit();
			return;
		}

		/* Init the CL port and populate the GUI stuff
		 */
		serialPortInit(0);
		populateCLSerialPortsDropDown();
		populateBaudRateDropDown();
		comComboBox.Select();
	}

	private void populateCLSerialPortsDropDown() {
		/* Delete old list
		 */
		serialPortDropDown.DropDownItems.Clear();

		/* Build new list
		 */
		uint num_ports = CLAllSerial.GetNumPorts();
		// One entry per port index from 0 to GetNumPorts()-1, labelled like "(0) fname, lname".
		for (uint index = 0; index < num_ports; ++index) {
			string fname = "";
			string lname = "";
			uint flags = 0;
			CLAllSerial.GetPortInfo(index, ref fname, ref lname, ref flags);

			ToolStripButton tsbserfname = new ToolStripButton("(" + index + ") " + fname + ", " + lname);
			// Name holds the bare index, e.g. "3". serialPortDropDown_SelectionChanged parses it
			// with uint.Parse, and serialPortInit compares it to index.ToString() to set the
			// checkmark.
			tsbserfname.Name = "" + index;
			tsbserfname.Click += new EventHandler(serialPortDropDown_SelectionChanged);
			serialPortDropDown.DropDownItems.Add(tsbserfname);
		}
	}

	private void populateBaudRateDropDown() {
		/* Delete old list
		 */
		baudRateDropDown.DropDownItems.Clear();

		/* Get supported baud rates
		 */
		CLAllSerial.BaudRates supportedBaudRates = m_clserial.GetSupportedBaudRates();

		/* Get current baud rate
		 */
		String currentBaudString;
		// Blade Format ports report their current rate. Other ports are forced to 9600 here, so
		// each reopen of such a port resets it to 9600.
		if (m_clserial.PortIsBF) {
			currentBaudString = m_clserial.BFGetBaudRate().ToString();
		} else {
			m_clserial.SetBaudRate(CLAllSerial.BaudRates.CL_BAUDRATE_9600);
			currentBaudString = CLAllSerial.BaudRates.CL_BAUDRATE_9600.ToString();
		}

		/* Build new list
		 */
		foreach (String baudString in supportedBaudRates.ToString().Split(',')) {
			// Trim strips any of the characters C, L, _, B, A, U, D, R, T, E and space from both
			// ends, not a literal prefix. For example, " CL_BAUDRATE_9600" becomes "9600"; digits
			// are never in the set, so the number survives.
			ToolStripButton tsbbaudrate = new ToolStripButton(baudString.Trim("CL_BAUDRTE ".ToArray()));
			// Keeps the full member name so baudRateDropDown_SelectionChanged can Enum.Parse it
			// and compare it with the current rate's name.
			tsbbaudrate.Name = baudString.Trim();
			tsbbaudrate.Checked = (currentBaudString == tsbbaudrate.Name);
			tsbbaudrate.Click += new EventHandler(baudRateDropDown_SelectionChanged);
			baudRateDropDown.DropDownItems.Add(tsbbaudrate);
		}

		/* Update button text
		 */
		baudRateDropDown.Text = "Baud Rate: " + currentBaudString.Trim("CL_BAUDRTE ".ToArray());
	}

	private void serialPortInit(uint index) {
		try {
			// The reader is stopped before the port is closed, so it is never left reading a
			// closed port.
			readThreadStop();
			m_clserial.SerialClose();
			m_clserial.SerialInit(index);

			foreach (ToolStripButton button in serialPortDropDown.DropDownItems) {
				button.Checked = (button.Name == index.ToString());
			}

			string fname = "";
			string lname = "";
			uint flags = 0;
			CLAllSerial.GetPortInfo(index, ref fname, ref lname, ref flags);
			serialPortDropDown.Text = fname + ", " + lname;

			populateBaudRateDropDown();

			m_readThread = new Thread(new ThreadStart(serialReadThreadFunc));
			m_readThreadContinue = true;
			m_readThread.Start();
		} catch (ApplicationException e) {
			MessageBox.Show(
				"Serial port initialization failed: " + e.Message,
				"CLSerial Initialization Error");
			Close();
			Application.Exit();
		}
	}

	private void serialReadThreadFunc() {
		try {
			// PortIsBF is checked once per thread. A port change always creates a new thread, so
			// the branch stays valid for the thread's lifetime.
			if (m_clserial.PortIsBF) {
				/* Read Blade Format
				 */
				try {
					while (m_readThreadContinue) {
						// BFSerialRead blocks until data arrives. BFSerialCancelRead from
						// readThreadStop surfaces here as OperationCanceledException, which ends
						// the loop quietly.
						comListAppend(m_clserial.BFSerialRead(1024));
					}
				} catch (OperationCanceledException) {}
			} else {
				/* Read CLSerial II
				 */
				while (m_readThreadContinue) {
					// Polls the available byte count and reads exactly that many. Thread.Sleep(0)
					// only yields the time slice, so the loop keeps spinning while idle.
					uint readSize = m_clserial.GetNumBytesAvail();
					if (readSize > 0)
						comListAppend(m_clserial.SerialRead(readSize, 100));
					Thread.Sleep(0);
				}
			}
		}
		catch(ApplicationException e) {
			// Shown from the reader thread. The thread then ends, while the port stays open for
			// writes.
			MessageBox.Show(
				"Caught an exception: " + e.Message + "\n\nAborting the read thread. Data can still be written, but no data will be received.",
				"Data Read Thread Error");
		}
	}

	private void readThreadStop() {
		if (null == m_readThread)
			return;

		// The cancel is repeated every 10 ms until Join succeeds, so a cancel that lands just
		// before a Blade Format read starts blocking is retried.
		do {
			m_readThreadContinue = false;
			if (m_clserial.PortIsBF)
				m_clserial.BFSerialCancelRead();
		} while (!m_readThread.Join(10));
	}

	private void comTextWrite() {
		string text = comComboBox.Text;
		if (text.Length == 0)
			return;
		comComboBox.Text = "";
		// Only a text that differs from the last history entry is added, so repeated sends of the
		// same line add it once.
		if (comComboBox.Items.Count == 0 || comComboBox.Items[comComboBox.Items.Count - 1].ToString() != text)
			comComboBox.Items.Add(text);
		// The ASCII round trip turns non-ASCII characters into '?', so the echoed text matches
		// what is written. The "\r" ends the line both on the wire and in comListAppend.
		string otext = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.ASCII.GetBytes(text + "\r"));
		try {
			m_clserial.SerialWrite(otext, 100);
			comListAppend(otext);
		} catch (ApplicationException e) {
			MessageBox.Show(
				e.Message,
				"CLSerial Write Error");
		}
	}

	private void comListClone() {
		// -1 means no line is selected, e.g. after the list is cleared.
		if (-1 == comListBox.SelectedIndex)
			return;
		comComboBox.Text = comListBox.SelectedItem.ToString();
		comComboBox.SelectAll();
	}

	private void comListAppend(string text) {
		if (0 == text.Length)
			return;

		/* Run on the UI thread if needed.
		 */
		if (comListBox.InvokeRequired) {
			// BeginInvoke queues the text without waiting, so the read thread never blocks on a
			// UI thread that is waiting for it to end; chunks are added in the order they arrived.
			comListBox.BeginInvoke(
				(MethodInvoker)delegate { comListAppend(text); });
			return;
		}

		/* The first call to append, start with a blank ListBox entry
		 */
		if (0 == comListBox.Items.Count)
			comListBox.Items.Add("");

		/* Strip newlines locally
		 */
		text = text.Replace("\r\n", "\r").Replace("\n", "").Replace("\0", "");

		/* \r becomes new line, and continue appending so that
		 * we get "A\rB\rC" in the list as three lines
		 */
		int sindex = 0;
		// With last item "x" and text "A\rB": eindex=1, the item becomes "xA" and "" is added;
		// sindex=2 finds no '\r', so "B" is appended and the loop breaks. A trailing '\r' leaves
		// an empty item for the next chunk.
		for (int eindex = 0; sindex < text.Length; sindex = eindex + 1) {
			eindex = text.IndexOf('\r', sindex);
			if (0 > eindex) {
				comListBox.Items[comListBox.Items.Count - 1] += text.Substring(sindex);
				break;
			}
			comListBox.Items[comListBox.Items.Count - 1] += text.Substring(sindex, eindex - sindex);
			comListBox.Items.Add("");
		}
		// Scrolls to the newest line without selecting it, since a selection copies its line
		// over whatever is being typed in the compose box.
		comListBox.TopIndex = comListBox.Items.Count - 1;
	}

	private void formClosing(object sender, FormClosingEventArgs e) {
		// Same order as serialPortInit: stop the reader, then close the port.
		readThreadStop();
		m_clserial.SerialClose();
	}

	private void serialPortDropDown_SelectionChanged(object sender, EventArgs e) {
		ToolStripButton tsb = (ToolStripButton)sender;
		serialPortInit(uint.Parse(tsb.Name));
	}

	private void baudRateDropDown_SelectionChanged(object sender, EventArgs e) {
		ToolStripButton tsb = (ToolStripButton)sender;
		// Name holds the full enum member name set in populateBaudRateDropDown.
		CLAllSerial.BaudRates baudRate = (CLAllSerial.BaudRates)Enum.Parse(typeof(CLAllSerial.BaudRates), tsb.Name);
		try {
			m_clserial.SetBaudRate(baudRate);
		} catch (ApplicationException e2) {
			MessageBox.Show(e2.Message, "CLSerial Baud Rate Set Error");
		}

		// Blade Format ports are read back for their actual rate. For other ports the requested
		// value is shown as is.
		string actualBaudRate = (m_clserial.PortIsBF ? m_clserial.BFGetBaudRate() : baudRate).ToString();

		foreach (ToolStripButton i in baudRateDropDown.DropDownItems) {
			i.Checked = (i.Name == actualBaudRate);
		}

		baudRateDropDown.Text = "Baud Rate: " + actualBaudRate.Trim("CL_BAUDRTE ".ToArray());
	}

	private void comListBox_SelectedIndexChanged(object sender, EventArgs e) {
		comListClone();
	}

	/// <summary>
	/// Handled as well as SelectedIndexChanged, so clicking the already selected line copies it
	/// again even though the index did not change.
	/// </summary>
	private void comListBox_Clicked(object sender, EventArgs e) {
		comListClone();
	}

	/// <summary>
	/// The first click has already copied the line into the compose box, so a double click resends
	/// that line.
	/// </summary>
	private void comListBox_DoubleClicked(object sender, EventArgs e) {
		comTextWrite();
	}

	private void comListBox_KeyDown(object sender, KeyEventArgs e) {
		if (Keys.Return == e.KeyCode) {
			e.SuppressKeyPress = true;
			comTextWrite();
		}
	}

	/// <summary>
	/// Clears both the received lines and the history of sent texts.
	/// </summary>
	private void comListBox_Clear(object sender, EventArgs e) {
		comListBox.Items.Clear();
		comComboBox.Items.Clear();
		comComboBox.Text = "";
	}

	private void comComboBox_KeyDown(object sender, KeyEventArgs e) {
		if (Keys.Return == e.KeyCode) {
			comComboBox.DroppedDown = false;
			comTextWrite();
		} else if (Keys.Up == e.KeyCode) {
			// Up opens the list on the newest entry, then moves toward older ones. With 3 items
			// the index runs 2, 1, 0, -1, then wraps to 2.
			if (!comComboBox.DroppedDown) {
				comComboBox.DroppedDown = true;
				comComboBox.SelectedIndex = comComboBox.Items.Count - 1;
			} else {
				if (-1 < comComboBox.SelectedIndex)
					--comComboBox.SelectedIndex;
				else if (-1 == comComboBox.SelectedIndex)
					comComboBox.SelectedIndex = comComboBox.Items.Count - 1;
			}
			comComboBox.SelectAll();
		} else if (Keys.Down == e.KeyCode) {
			// Down opens the list on the first entry, or -1 if the list is empty. With 3 items the
			// index runs 0, 1, 2, -1, then back to 0.
			if (!comComboBox.DroppedDown) {
				comComboBox.DroppedDown = true;
				comComboBox.SelectedIndex = 0 < comComboBox.Items.Count ? 0 : -1;
			} else {
				if (comComboBox.SelectedIndex < comComboBox.Items.Count - 1)
					++comComboBox.SelectedIndex;
				else
					comComboBox.SelectedIndex = -1;
			}
			comComboBox.SelectAll();
		} else
			return; /* Unknown key, let it pass through */
		// Consumed, so the ComboBox does not also apply its own Return or arrow handling.
		e.SuppressKeyPress = true; /* Known key, consume it */
	}

	private void comComboBox_TextChanged(object sender, EventArgs e) {
		// The button is enabled only while there is text; comTextWrite also ignores empty text.
		sendButton.Enabled = (0 < comComboBox.Text.Length);
	}

	private void sendButton_Clicked(object sender, EventArgs e) {
		comTextWrite();
	}

	private void sendSpecialCharacter_toolStripMenuItem(object sender, EventArgs e) {
		ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
		// The first two characters of the menu text are parsed as hex, e.g. "1B Escape" gives 0x1B
		// and "7F Delete" gives 127. The character is written without being echoed to the list.
		char s = (char)int.Parse(tsmi.Text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		m_clserial.SerialWrite("" + s, 100);
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing) {
		// components is disposed only when non-null.
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout and wires events. All special-character items share one Click handler, and
	/// FormClosing is routed to formClosing so the reader stops before the port closes.
	/// </summary>
	private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleComUI));
		this.toolStrip1 = new System.Windows.Forms.ToolStrip();
		this.serialPortDropDown = new System.Windows.Forms.ToolStripDropDownButton();
		this.baudRateDropDown = new System.Windows.Forms.ToolStripDropDownButton();
		this.clearListButton = new System.Windows.Forms.ToolStripButton();
		this.sendSpecialDropDown = new System.Windows.Forms.ToolStripDropDownButton();
		this.nullToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.startOfHeaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.startOfTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.endOfTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.endOfTransmissionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.enquiryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.acknowledgeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.bellToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.backspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.horizontalTabulationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.aLineFeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.bVerticalTabulationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.cFormFeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.dCarriageReturnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.eShiftOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.fShiftInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.dataLinkEscapeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.deviceControl1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.deviceControl2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.deviceControl3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.deviceControl4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.negativeAcknowledgementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.synchronousIdleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.endOfTransmissionBlockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.endOfMediumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.aSubstituteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.bEscapeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.cFileSeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.dGroupSeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.eRecordSeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.fUnitSeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.fDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.comListBox = new System.Windows.Forms.ListBox();
		this.sendButton = new System.Windows.Forms.Button();
		this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
		this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
		this.panel1 = new System.Windows.Forms.Panel();
		this.comComboBox = new System.Windows.Forms.ComboBox();
		this.toolStrip1.SuspendLayout();
		this.panel1.SuspendLayout();
		this.SuspendLayout();
		// 
		// toolStrip1
		// 
		this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serialPortDropDown,
            this.baudRateDropDown,
            this.clearListButton,
            this.sendSpecialDropDown});
		this.toolStrip1.Location = new System.Drawing.Point(0, 0);
		this.toolStrip1.Name = "toolStrip1";
		this.toolStrip1.Size = new System.Drawing.Size(732, 25);
		this.toolStrip1.TabIndex = 0;
		this.toolStrip1.Text = "toolStrip1";
		// 
		// serialPortDropDown
		// 
		this.serialPortDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.serialPortDropDown.Image = ((System.Drawing.Image)(resources.GetObject("serialPortDropDown.Image")));
		this.serialPortDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.serialPortDropDown.Name = "serialPortDropDown";
		this.serialPortDropDown.Size = new System.Drawing.Size(73, 22);
		this.serialPortDropDown.Text = "Serial Port";
		// 
		// baudRateDropDown
		// 
		this.baudRateDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.baudRateDropDown.Image = ((System.Drawing.Image)(resources.GetObject("baudRateDropDown.Image")));
		this.baudRateDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.baudRateDropDown.Name = "baudRateDropDown";
		this.baudRateDropDown.Size = new System.Drawing.Size(73, 22);
		this.baudRateDropDown.Text = "Baud Rate";
		// 
		// clearListButton
		// 
		this.clearListButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
		this.clearListButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.clearListButton.Image = ((System.Drawing.Image)(resources.GetObject("clearListButton.Image")));
		this.clearListButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.clearListButton.Name = "clearListButton";
		this.clearListButton.Size = new System.Drawing.Size(79, 22);
		this.clearListButton.Text = "Clear History";
		this.clearListButton.ToolTipText = "Clear the history list.";
		this.clearListButton.Click += new System.EventHandler(this.comListBox_Clear);
		// 
		// sendSpecialDropDown
		// 
		this.sendSpecialDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.sendSpecialDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nullToolStripMenuItem,
            this.startOfHeaderToolStripMenuItem,
            this.startOfTextToolStripMenuItem,
            this.endOfTextToolStripMenuItem,
            this.endOfTransmissionToolStripMenuItem,
            this.enquiryToolStripMenuItem,
            this.acknowledgeToolStripMenuItem,
            this.bellToolStripMenuItem,
            this.backspaceToolStripMenuItem,
            this.horizontalTabulationToolStripMenuItem,
            this.aLineFeedToolStripMenuItem,
            this.bVerticalTabulationToolStripMenuItem,
            this.cFormFeedToolStripMenuItem,
            this.dCarriageReturnToolStripMenuItem,
            this.eShiftOutToolStripMenuItem,
            this.fShiftInToolStripMenuItem,
            this.dataLinkEscapeToolStripMenuItem,
            this.deviceControl1ToolStripMenuItem,
            this.deviceControl2ToolStripMenuItem,
            this.deviceControl3ToolStripMenuItem,
            this.deviceControl4ToolStripMenuItem,
            this.negativeAcknowledgementToolStripMenuItem,
            this.synchronousIdleToolStripMenuItem,
            this.endOfTransmissionBlockToolStripMenuItem,
            this.cancelToolStripMenuItem,
            this.endOfMediumToolStripMenuItem,
            this.aSubstituteToolStripMenuItem,
            this.bEscapeToolStripMenuItem,
            this.cFileSeparatorToolStripMenuItem,
            this.dGroupSeparatorToolStripMenuItem,
            this.eRecordSeparatorToolStripMenuItem,
            this.fUnitSeparatorToolStripMenuItem,
            this.fDeleteToolStripMenuItem});
		this.sendSpecialDropDown.Image = ((System.Drawing.Image)(resources.GetObject("sendSpecialDropDown.Image")));
		this.sendSpecialDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.sendSpecialDropDown.Name = "sendSpecialDropDown";
		this.sendSpecialDropDown.Size = new System.Drawing.Size(140, 22);
		this.sendSpecialDropDown.Text = "Send Special Character";
		// 
		// nullToolStripMenuItem
		// 
		this.nullToolStripMenuItem.Name = "nullToolStripMenuItem";
		this.nullToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.nullToolStripMenuItem.Text = "00 Null";
		this.nullToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// startOfHeaderToolStripMenuItem
		// 
		this.startOfHeaderToolStripMenuItem.Name = "startOfHeaderToolStripMenuItem";
		this.startOfHeaderToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.startOfHeaderToolStripMenuItem.Text = "01 Start of Header";
		this.startOfHeaderToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// startOfTextToolStripMenuItem
		// 
		this.startOfTextToolStripMenuItem.Name = "startOfTextToolStripMenuItem";
		this.startOfTextToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.startOfTextToolStripMenuItem.Text = "02 Start of Text";
		this.startOfTextToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// endOfTextToolStripMenuItem
		// 
		this.endOfTextToolStripMenuItem.Name = "endOfTextToolStripMenuItem";
		this.endOfTextToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.endOfTextToolStripMenuItem.Text = "03 End of Text";
		this.endOfTextToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// endOfTransmissionToolStripMenuItem
		// 
		this.endOfTransmissionToolStripMenuItem.Name = "endOfTransmissionToolStripMenuItem";
		this.endOfTransmissionToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.endOfTransmissionToolStripMenuItem.Text = "04 End of Transmission";
		this.endOfTransmissionToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// enquiryToolStripMenuItem
		// 
		this.enquiryToolStripMenuItem.Name = "enquiryToolStripMenuItem";
		this.enquiryToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.enquiryToolStripMenuItem.Text = "05 Enquiry";
		this.enquiryToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// acknowledgeToolStripMenuItem
		// 
		this.acknowledgeToolStripMenuItem.Name = "acknowledgeToolStripMenuItem";
		this.acknowledgeToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.acknowledgeToolStripMenuItem.Text = "06 Acknowledge";
		this.acknowledgeToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// bellToolStripMenuItem
		// 
		this.bellToolStripMenuItem.Name = "bellToolStripMenuItem";
		this.bellToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.bellToolStripMenuItem.Text = "07 Bell";
		this.bellToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// backspaceToolStripMenuItem
		// 
		this.backspaceToolStripMenuItem.Name = "backspaceToolStripMenuItem";
		this.backspaceToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.backspaceToolStripMenuItem.Text = "08 Backspace";
		this.backspaceToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// horizontalTabulationToolStripMenuItem
		// 
		this.horizontalTabulationToolStripMenuItem.Name = "horizontalTabulationToolStripMenuItem";
		this.horizontalTabulationToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.horizontalTabulationToolStripMenuItem.Text = "09 Horizontal Tabulation";
		this.horizontalTabulationToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// aLineFeedToolStripMenuItem
		// 
		this.aLineFeedToolStripMenuItem.Name = "aLineFeedToolStripMenuItem";
		this.aLineFeedToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.aLineFeedToolStripMenuItem.Text = "0A Line Feed";
		this.aLineFeedToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// bVerticalTabulationToolStripMenuItem
		// 
		this.bVerticalTabulationToolStripMenuItem.Name = "bVerticalTabulationToolStripMenuItem";
		this.bVerticalTabulationToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.bVerticalTabulationToolStripMenuItem.Text = "0B Vertical Tabulation";
		this.bVerticalTabulationToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// cFormFeedToolStripMenuItem
		// 
		this.cFormFeedToolStripMenuItem.Name = "cFormFeedToolStripMenuItem";
		this.cFormFeedToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.cFormFeedToolStripMenuItem.Text = "0C Form Feed";
		this.cFormFeedToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// dCarriageReturnToolStripMenuItem
		// 
		this.dCarriageReturnToolStripMenuItem.Name = "dCarriageReturnToolStripMenuItem";
		this.dCarriageReturnToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.dCarriageReturnToolStripMenuItem.Text = "0D Carriage Return";
		this.dCarriageReturnToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// eShiftOutToolStripMenuItem
		// 
		this.eShiftOutToolStripMenuItem.Name = "eShiftOutToolStripMenuItem";
		this.eShiftOutToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.eShiftOutToolStripMenuItem.Text = "0E Shift Out";
		this.eShiftOutToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// fShiftInToolStripMenuItem
		// 
		this.fShiftInToolStripMenuItem.Name = "fShiftInToolStripMenuItem";
		this.fShiftInToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.fShiftInToolStripMenuItem.Text = "0F Shift In";
		this.fShiftInToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// dataLinkEscapeToolStripMenuItem
		// 
		this.dataLinkEscapeToolStripMenuItem.Name = "dataLinkEscapeToolStripMenuItem";
		this.dataLinkEscapeToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.dataLinkEscapeToolStripMenuItem.Text = "10 Data Link Escape";
		this.dataLinkEscapeToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// deviceControl1ToolStripMenuItem
		// 
		this.deviceControl1ToolStripMenuItem.Name = "deviceControl1ToolStripMenuItem";
		this.deviceControl1ToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.deviceControl1ToolStripMenuItem.Text = "11 Device Control 1";
		this.deviceControl1ToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// deviceControl2ToolStripMenuItem
		// 
		this.deviceControl2ToolStripMenuItem.Name = "deviceControl2ToolStripMenuItem";
		this.deviceControl2ToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.deviceControl2ToolStripMenuItem.Text = "12 Device Control 2";
		this.deviceControl2ToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// deviceControl3ToolStripMenuItem
		// 
		this.deviceControl3ToolStripMenuItem.Name = "deviceControl3ToolStripMenuItem";
		this.deviceControl3ToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.deviceControl3ToolStripMenuItem.Text = "13 Device Control 3";
		this.deviceControl3ToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// deviceControl4ToolStripMenuItem
		// 
		this.deviceControl4ToolStripMenuItem.Name = "deviceControl4ToolStripMenuItem";
		this.deviceControl4ToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.deviceControl4ToolStripMenuItem.Text = "14 Device Control 4";
		this.deviceControl4ToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// negativeAcknowledgementToolStripMenuItem
		// 
		this.negativeAcknowledgementToolStripMenuItem.Name = "negativeAcknowledgementToolStripMenuItem";
		this.negativeAcknowledgementToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.negativeAcknowledgementToolStripMenuItem.Text = "15 Negative Acknowledgement";
		this.negativeAcknowledgementToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// synchronousIdleToolStripMenuItem
		// 
		this.synchronousIdleToolStripMenuItem.Name = "synchronousIdleToolStripMenuItem";
		this.synchronousIdleToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.synchronousIdleToolStripMenuItem.Text = "16 Synchronous Idle";
		this.synchronousIdleToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// endOfTransmissionBlockToolStripMenuItem
		// 
		this.endOfTransmissionBlockToolStripMenuItem.Name = "endOfTransmissionBlockToolStripMenuItem";
		this.endOfTransmissionBlockToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.endOfTransmissionBlockToolStripMenuItem.Text = "17 End of Transmission Block";
		this.endOfTransmissionBlockToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// cancelToolStripMenuItem
		// 
		this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
		this.cancelToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.cancelToolStripMenuItem.Text = "18 Cancel";
		this.cancelToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// endOfMediumToolStripMenuItem
		// 
		this.endOfMediumToolStripMenuItem.Name = "endOfMediumToolStripMenuItem";
		this.endOfMediumToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.endOfMediumToolStripMenuItem.Text = "19 End of Medium";
		this.endOfMediumToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// aSubstituteToolStripMenuItem
		// 
		this.aSubstituteToolStripMenuItem.Name = "aSubstituteToolStripMenuItem";
		this.aSubstituteToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.aSubstituteToolStripMenuItem.Text = "1A Substitute";
		this.aSubstituteToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// bEscapeToolStripMenuItem
		// 
		this.bEscapeToolStripMenuItem.Name = "bEscapeToolStripMenuItem";
		this.bEscapeToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.bEscapeToolStripMenuItem.Text = "1B Escape";
		this.bEscapeToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// cFileSeparatorToolStripMenuItem
		// 
		this.cFileSeparatorToolStripMenuItem.Name = "cFileSeparatorToolStripMenuItem";
		this.cFileSeparatorToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.cFileSeparatorToolStripMenuItem.Text = "1C File Separator";
		this.cFileSeparatorToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// dGroupSeparatorToolStripMenuItem
		// 
		this.dGroupSeparatorToolStripMenuItem.Name = "dGroupSeparatorToolStripMenuItem";
		this.dGroupSeparatorToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.dGroupSeparatorToolStripMenuItem.Text = "1D Group Separator";
		this.dGroupSeparatorToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// eRecordSeparatorToolStripMenuItem
		// 
		this.eRecordSeparatorToolStripMenuItem.Name = "eRecordSeparatorToolStripMenuItem";
		this.eRecordSeparatorToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.eRecordSeparatorToolStripMenuItem.Text = "1E Record Separator";
		this.eRecordSeparatorToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// fUnitSeparatorToolStripMenuItem
		// 
		this.fUnitSeparatorToolStripMenuItem.Name = "fUnitSeparatorToolStripMenuItem";
		this.fUnitSeparatorToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.fUnitSeparatorToolStripMenuItem.Text = "1F Unit Separator";
		this.fUnitSeparatorToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// fDeleteToolStripMenuItem
		// 
		this.fDeleteToolStripMenuItem.Name = "fDeleteToolStripMenuItem";
		this.fDeleteToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
		this.fDeleteToolStripMenuItem.Text = "7F Delete";
		this.fDeleteToolStripMenuItem.Click += new System.EventHandler(this.sendSpecialCharacter_toolStripMenuItem);
		// 
		// comListBox
		// 
		this.comListBox.Dock = System.Windows.Forms.DockStyle.Fill;
		this.comListBox.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.comListBox.FormattingEnabled = true;
		this.comListBox.ItemHeight = 16;
		this.comListBox.Location = new System.Drawing.Point(0, 25);
		this.comListBox.Name = "comListBox";
		this.comListBox.Size = new System.Drawing.Size(732, 438);
		this.comListBox.TabIndex = 2;
		this.comListBox.Click += new System.EventHandler(this.comListBox_Clicked);
		this.comListBox.SelectedIndexChanged += new System.EventHandler(this.comListBox_SelectedIndexChanged);
		this.comListBox.DoubleClick += new System.EventHandler(this.comListBox_DoubleClicked);
		this.comListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comListBox_KeyDown);
		// 
		// sendButton
		// 
		this.sendButton.AutoSize = true;
		this.sendButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.sendButton.Dock = System.Windows.Forms.DockStyle.Right;
		this.sendButton.Enabled = false;
		this.sendButton.Location = new System.Drawing.Point(690, 0);
		this.sendButton.Name = "sendButton";
		this.sendButton.Size = new System.Drawing.Size(42, 25);
		this.sendButton.TabIndex = 3;
		this.sendButton.TabStop = false;
		this.sendButton.Text = "Send";
		this.sendButton.UseVisualStyleBackColor = true;
		this.sendButton.Click += new System.EventHandler(this.sendButton_Clicked);
		// 
		// flowLayoutPanel1
		// 
		this.flowLayoutPanel1.AutoSize = true;
		this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 459);
		this.flowLayoutPanel1.Name = "flowLayoutPanel1";
		this.flowLayoutPanel1.Size = new System.Drawing.Size(0, 0);
		this.flowLayoutPanel1.TabIndex = 4;
		this.flowLayoutPanel1.WrapContents = false;
		// 
		// tableLayoutPanel1
		// 
		this.tableLayoutPanel1.AutoSize = true;
		this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.tableLayoutPanel1.ColumnCount = 2;
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 488);
		this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		this.tableLayoutPanel1.RowCount = 1;
		this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
		this.tableLayoutPanel1.Size = new System.Drawing.Size(732, 0);
		this.tableLayoutPanel1.TabIndex = 5;
		// 
		// tableLayoutPanel2
		// 
		this.tableLayoutPanel2.AutoSize = true;
		this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.tableLayoutPanel2.ColumnCount = 2;
		this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 488);
		this.tableLayoutPanel2.Name = "tableLayoutPanel2";
		this.tableLayoutPanel2.RowCount = 1;
		this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.tableLayoutPanel2.Size = new System.Drawing.Size(732, 0);
		this.tableLayoutPanel2.TabIndex = 6;
		// 
		// panel1
		// 
		this.panel1.AutoSize = true;
		this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.panel1.Controls.Add(this.comComboBox);
		this.panel1.Controls.Add(this.sendButton);
		this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.panel1.Location = new System.Drawing.Point(0, 463);
		this.panel1.Margin = new System.Windows.Forms.Padding(0);
		this.panel1.MinimumSize = new System.Drawing.Size(0, 25);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(732, 25);
		this.panel1.TabIndex = 7;
		// 
		// comComboBox
		// 
		this.comComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
		this.comComboBox.FormattingEnabled = true;
		this.comComboBox.Location = new System.Drawing.Point(0, 0);
		this.comComboBox.Name = "comComboBox";
		this.comComboBox.Size = new System.Drawing.Size(690, 21);
		this.comComboBox.TabIndex = 1;
		this.comComboBox.TextChanged += new System.EventHandler(this.comComboBox_TextChanged);
		this.comComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comComboBox_KeyDown);
		// 
		// SimpleComUI
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(732, 488);
		this.Controls.Add(this.comListBox);
		this.Controls.Add(this.panel1);
		this.Controls.Add(this.tableLayoutPanel2);
		this.Controls.Add(this.tableLayoutPanel1);
		this.Controls.Add(this.flowLayoutPanel1);
		this.Controls.Add(this.toolStrip1);
		this.Name = "SimpleComUI";
		this.Text = "SimpleCom";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formClosing);
		this.toolStrip1.ResumeLayout(false);
		this.toolStrip1.PerformLayout();
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
}
}
