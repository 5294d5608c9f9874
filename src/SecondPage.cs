/*
 * Builds a device configuration form at load time from an XML file named after the product, then
 * exchanges text commands with the device through CommunicationManager over the port named by
 * cboPortName. Loading opens the port, parses the XML into pages and into parallel lists of
 * controls, set commands, ask commands and changed flags that share one index, and adds one side
 * button per page. Without map support, Read and Program start worker threads that step _progMode
 * and GlobalIndex through the four control types; the worker writes a command and spins while
 * comm_cmdEvent parses the reply and advances the shared state. With map support, device lines are
 * collected and applied when mapTimer fires, the same path that loads a saved config file back
 * into the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Forms;
using ModernUI.Properties;
namespace ModernUI
{
    public partial class SecondPage : MetroForm
    {
        /// <summary>
        /// Every line the device sends arrives through this manager's cmdEvent, which
        /// SecondPageOnStartup wires to comm_cmdEvent; its receiveBuffer is cleared before each
        /// read or program run.
        /// </summary>
        CommunicationManager comm = new CommunicationManager();
        /// <summary>
        /// Open only while saveConfig runs; writeCmd writes to it when writeToFile is true, so it
        /// must be assigned before sendCommandWithoutValidation(true) is called.
        /// </summary>
        StreamWriter configWriteFile;
        /// <summary>
        /// Set through loadPortName, which has to run before the form loads, because openPort reads
        /// it during Load.
        /// </summary>
        String cboPortName;
        /// <summary>
        /// Set through loadcboProductName; it forms the XML file name "A" + name + ".xml" and the
        /// root element name, and loadConfig accepts a file only if one of its lines contains it.
        /// </summary>
        String cboProductName;
        /// <summary>
        /// A relative path, so the XML file is looked up in the process's current directory.
        /// </summary>
        String xmlAddress;
        String transType = string.Empty;
        /// <summary>
        /// Slot 0 holds the read worker and slot 1 the program worker; each slot is joined before
        /// it is replaced, and again when the form closes.
        /// </summary>
        Thread[] threadArray = new Thread[2];
        /// <summary>
        /// Set once the first read thread starts; together with triggeredMapProcess it switches on
        /// change tracking in the control event handlers.
        /// </summary>
        bool triggeredReadProcess = false;
        /// <summary>
        /// Set once the first program thread starts, so a later program run or the form closing
        /// knows threadArray[1] holds a thread to join.
        /// </summary>
        bool triggeredProgramProcess = false;
        /// <summary>
        /// Set by populateMapValues, so edits made after a map fill or config load are tracked as
        /// changes.
        /// </summary>
        bool triggeredMapProcess = false;
        /// <summary>
        /// Set by sendCommand on any timeout and cleared at the start of each sendCommand call, so
        /// after a run it reflects only the last control type's pass; when set, validateButton is
        /// skipped.
        /// </summary>
        bool emptyResponse = false;
        /// <summary>
        /// Loaded from settings at startup; when true, every changed flag is set before
        /// programming, so all controls are sent rather than only edited ones.
        /// </summary>
        public bool programAll = true;
        /// <summary>
        /// While true, comm_cmdEvent drops every device line; map-mode Program sets it and map-mode
        /// Read clears it.
        /// </summary>
        bool suspendEvent = false;
        // One tooltip for all bitmap numerics, so a value change replaces the text it shows.
        System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();

        messageHandler msg = new messageHandler();
        /// <summary>
        /// Closed together with this form by programShutDown.
        /// </summary>
        private MainForm _owner;
        /// <summary>
        /// Index into whichever lists _progMode selects; the worker thread and comm_cmdEvent share
        /// it, and an accepted reply increments it to move the worker on to the next control.
        /// </summary>
        int GlobalIndex = 0;
        /// <summary>
        /// Set on a final timeout and when the form closes, cleared at the start of each read and
        /// program run; the send loops stop as soon as they see it.
        /// </summary>
        bool terminate = false;
        /// <summary>
        /// -100 marks that no PostWaitTime element was seen; loadXML then sets 1000. The value is
        /// the pause in ms after the config command when programming ends.
        /// </summary>
        Int32 postWaitTime = -100;
        /// <summary>
        /// An empty string means no map support. ButtonReadClick writes it once and clears it when
        /// it lacks "MAP", which switches to asking for each control.
        /// </summary>
        String mapCommand = "";
        /// <summary>
        /// Optional command sent after programming finishes, followed by a postWaitTime pause; null
        /// or empty sends nothing.
        /// </summary>
        String configCommand = null;
        /// <summary>
        /// Shown in the title and display; still null after parsing means the XML had no usable
        /// ProductName element, which shuts the program down.
        /// </summary>
        String productName = null;
        /// <summary>
        /// Set from a label whose Name contains ".pdf"; the last such label wins, and the value is
        /// appended to the manuals address in label_Click.
        /// </summary>
        String pdfHelpAddress = null;
        /// <summary>
        /// Holds raw device lines in map mode or the lines of a loaded config file;
        /// populateMapValues consumes the list and then clears it.
        /// </summary>
        List<String> mapResponses = new List<String>();
        /// <summary>
        /// Attribute values of the root element in attribute order; each one names a page element
        /// in the XML.
        /// </summary>
        List<String> buttonNames = new List<string>();
        /// <summary>
        /// Side buttons in the same order as buttonNames; button_Click and the page-flagging
        /// methods recolor them.
        /// </summary>
        List<Button> buttonList = new List<Button>();
        /// <summary>
        /// One group box and one scrolling panel per parsed page, added in document order, so index
        /// i of both lists belongs to the same page.
        /// </summary>
        List<GroupBox> groupBoxList = new List<GroupBox>();
        List<Panel> panelList = new List<Panel>();
        //Correspond to GlobalIndex
        List<String> textCmd = new List<string>();
        /// <summary>
        /// Like textCmd, each command, ask and flag list lines up with its control list, so entry i
        /// of comboList, comboCmd, comboAsk and isComboChanged all describe one control.
        /// </summary>
        List<String> comboCmd = new List<string>();
        List<String> numericCmd = new List<string>();
        List<String> toggleCmd = new List<string>();
        List<TextBox> textList = new List<TextBox>();
        List<ComboBox> comboList = new List<ComboBox>();
        List<NumericUpDown> numericList = new List<NumericUpDown>();
        List<MetroToggle> toggleList = new List<MetroToggle>();
        /// <summary>
        /// Ask entries can be null when the Ask attribute is absent, which the validator allows
        /// only when map support is set.
        /// </summary>
        List<String> textAsk = new List<string>();
        List<String> comboAsk = new List<string>();
        List<String> numericAsk = new List<string>();
        List<String> toggleAsk = new List<string>();
        /// <summary>
        /// These flag lists start empty and are sized to their control lists by resetBooleanLists,
        /// so setBooleanLists and the change handlers need a prior reset.
        /// </summary>
        List<bool> isTextChanged = new List<bool>();
        List<bool> isComboChanged = new List<bool>();
        List<bool> isNumericChanged = new List<bool>();
        List<bool> isToggleChanged = new List<bool>();
        /// <summary>
        /// Programming means sendCommand may write the next request; Reading means it is waiting
        /// for a reply, which comm_cmdEvent accepts and turns back into Programming.
        /// </summary>
        CommsMode _commsMode = CommsMode.None;
        /// <summary>
        /// Chooses which list GlobalIndex points into for the worker, comm_cmdEvent and
        /// populateField; None also means no device fill is under way, which lets the change
        /// handlers record user edits.
        /// </summary>
        ProgMode _progMode = ProgMode.None;
        /// <summary>
        /// None during a read; during programming it holds the control type being checked, and its
        /// int value picks the list extractValue reads the expected value from.
        /// </summary>
        ValidationMode _validationMode = ValidationMode.None;

        /// <summary>
        /// The owner is kept only so programShutDown can close it too.
        /// </summary>
        public SecondPage(MainForm owner)
        {
            InitializeComponent();
            _owner = owner;
        }

        /*
         * Purpose: Connect ot the COM Port
         */
        private void SecondPageOnStartup(object sender, EventArgs e)
        {
            // The reply handler and display window are attached before the port opens; if openPort
            // fails it closes the form and none of the setup below runs.
            comm.cmdEvent += new CommunicationManager.processCmdHandler(comm_cmdEvent);
            comm.DisplayWindow = rtbDisplay;

            if (openPort())
            {
                // Order matters: loadXML fills buttonNames and builds the pages that layoutButtons
                // turns into side buttons, and comm is flushed before any command is sent.
                loadXML();
                initializeProduct();
                layoutButtons();
                this.Text = "Configuration Tool  " + productName;
                progressSpinner.Visible = false;
                // Program and Load Config stay disabled until buttonEnable(true) runs at the end
                // of a read or map fill.
                buttonProgram.Enabled = false;
                buttonLoadConfig.Enabled = false;
                rtbDisplay.AppendText("\nWelcome, Please press the Read Button or Load Config File Button\n\n");
                // Find selects the welcome text, so the SelectionColor set next colors that text.
                rtbDisplay.Find("Welcome, Please press the Read Button or Load Config File Button");
                rtbDisplay.SelectionColor = Color.DarkBlue;
                programAll = ModernUI.Properties.Settings.Default.ProgramAll;
                
            }
        }

        public void loadPortName(Object inputPortName)
        {
            // Stored in the settings, where the value can be read later; the AppSettings copy
            // below is optional.
            cboPortName = Convert.ToString(inputPortName);
            ModernUI.Properties.Settings.Default.PortName = cboPortName;
            // Mono's AppSettings are read-only and throw here; the port name is stored above.
            try { ConfigurationManager.AppSettings.Set("Port", inputPortName.ToString()); }
            catch (NotSupportedException) { }
        }

        public void loadcboProductName(Object inputProductName)
        {
            // Stored in the settings like the port name; this value must be set before Load, since
            // loadXML builds the file name from it.
            cboProductName = Convert.ToString(inputProductName);
            ModernUI.Properties.Settings.Default.ProductName = cboProductName;
        }

        #region XMLParsingMethods
        /*
         * Purpose: Dynamically layout the buttons (pages) to be displayed in the Configuration Tool
         */
        private void layoutButtons()
        {
            // Side buttons are stacked in one column inside a scrolling panel, one per page name,
            // in buttonNames order.
            Int32 tmpLocationX = 0;
            Int32 tmpLocationY = 0;
            MetroPanel panel = new MetroPanel { Location = new Point(23, 72), Height = 480, Width = 170, AutoScroll = true };

            // More than nine page names is reported and both forms are closed.
            if (buttonNames.Count > 9)
            {
                msg.load("Please check your " + cboProductName + " XML file's format", "Only nine buttons allowed on the configuration page", true);
                programShutDown();
            }

            for (int i = 0; i < buttonNames.Count; i++)
            {
                Button myButton = new System.Windows.Forms.Button();
                myButton.TabStop = false;
                myButton.FlatStyle = FlatStyle.Flat;
                myButton.FlatAppearance.BorderSize = 0;
                myButton.Text = buttonNames[i];
                myButton.TextAlign = ContentAlignment.MiddleCenter;
                myButton.Size = new System.Drawing.Size(125, 35);
                myButton.Location = new System.Drawing.Point(tmpLocationX, tmpLocationY);
                myButton.UseVisualStyleBackColor = false;
                myButton.ForeColor = Color.White;
                myButton.Font = new Font("Segoe UI", 10);
                // Each 35 px button is followed by a 5 px gap, so button i sits at y = 40 * i, and
                // the ninth ends at 355 inside the 480 px panel.
                tmpLocationY += 40;

                // The first button starts in the selected shade (0, 87, 217); the others use the
                // plain shade (0, 173, 217).
                if (i == 0)
                {
                    myButton.BackColor = Color.FromArgb(0, 87, 217);
                }
                else
                {
                    myButton.BackColor = Color.FromArgb(0, 173, 217);
                }

                // A null name gets no handler and is not placed, though its row is still skipped
                // in the layout.
                if (buttonNames[i] != null)
                {
                    myButton.Click += new EventHandler(button_Click);
                    buttonList.Add(myButton);
                    panel.Controls.Add(myButton);
                }
            }
            Controls.Add(panel);
        }

        /*
         * Purpose: Show the corresponding GroupBox on top of other boxes when a button is clicked
         */
        private void button_Click(object sender, EventArgs e)
        {
            // Four shades encode a button's state: (0, 173, 217) plain, (0, 87, 217) plain and
            // selected, (250, 117, 60) flagged by validateButton, (204, 73, 16) flagged and
            // selected. The page is found by matching group box Name to the button's text, and
            // groupBoxList index i is taken to be buttonList index i.
            int indexOfButton = 0;
            Button buttonControl = sender as Button;
            for (int i = 0; i < groupBoxList.Count; i++)
            {
                if (groupBoxList[i].Name == buttonControl.Text)
                {
                    // All pages share one location, so bringing the matching box to the front is
                    // what shows it; the spinner is raised again so it stays visible above the
                    // page.
                    groupBoxList[i].BringToFront();
                    progressSpinner.BringToFront();
                    if (buttonList[i].BackColor == Color.FromArgb(0, 173, 217))
                    {
                        buttonControl.BackColor = Color.FromArgb(0, 87, 217);
                    }
                    else if (buttonList[i].BackColor == Color.FromArgb(250, 117, 60))
                    {
                        buttonList[i].BackColor = Color.FromArgb(204, 73, 16);
                    }
                    indexOfButton = i;
                }
            }

            // Every other button drops back to its unselected shade while keeping its flagged
            // state; if no page matched, indexOfButton stays 0, so button 0 is left as it is.
            for (int i = 0; i < buttonList.Count; i++)
            {
                if (i != indexOfButton)
                {
                    if (buttonList[i].BackColor != Color.FromArgb(250, 117, 60) && buttonList[i].BackColor != Color.FromArgb(204, 73, 16))
                    {
                        buttonList[i].BackColor = Color.FromArgb(0, 173, 217);
                    }
                    else
                    {
                        buttonList[i].BackColor = Color.FromArgb(250, 117, 60);
                    }
                }
            }
        }

        /*
         * Purpose: Do not allow anything other than numerical input in the text box and the decimal point
         */
        private void MyTextBlock_KeyPress(object sender, KeyPressEventArgs e)
        {           
            // Control keys such as backspace, digits and '.' pass through; anything else is
            // swallowed. Several dots can still be typed, so '1.2.3' is not blocked here.
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
            {
                e.Handled = true;
            }
        }

        /*
         * Purpose: Dynamically adjust the size of the text box to fit the inputted text
         */
        private void MyTextBlock_TextChanged(object sender, EventArgs e)
        {
            // Width follows the text and is clamped to 100–180 px: a measured width of 250 gives
            // 180, 60 gives 100 and 140 stays 140.
            TextBox myTextBlock = sender as TextBox;
            System.Drawing.Size sz = TextRenderer.MeasureText(myTextBlock.Text, myTextBlock.Font);

            if (sz.Width > 180)
            {
                myTextBlock.Width = 180;
            }
            else if (sz.Width < 100)
            {
                myTextBlock.Width = 100;
            }
            else
            {
                myTextBlock.Width = sz.Width;
            }

            //Prevents isTextChanged from constantly changing when the "Read" button is pressed
            if ((triggeredReadProcess || triggeredMapProcess) && _progMode == ProgMode.None)
            {
                // The sender is found by reference to recover its index in the parallel lists.
                for (int i = 0; i < textList.Count; i++)
                {
                    if (textList[i] == myTextBlock)
                    {
                        isTextChanged[i] = true;
                    }
                }
            }
        }

        /*
         * Purpose: Prevents isComboChanged from constantly changing when the "Read" button is pressed
         */
        private void MyComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same tracking rule as the text boxes: only user changes after a read or map fill,
            // while _progMode is None, set the flag.
            ComboBox myComboBox = sender as ComboBox;
            if ((triggeredReadProcess || triggeredMapProcess) && _progMode == ProgMode.None)
            {
                for (int i = 0; i < comboList.Count; i++)
                {
                    if (comboList[i] == myComboBox)
                    {
                        isComboChanged[i] = true;
                    }
                }
            }
        }

        /*
         * Purpose: Prevents isNumericChanged from constantly changing when the "Read" button is pressed
         */
        private void MyNumeric_TextChanged(object sender, EventArgs e)
        {
            NumericUpDown myNumericUpDown = sender as NumericUpDown;
            // The bitmap tooltip is refreshed before the tracking check, so it also follows values
            // filled in from the device.
            toolTip4BitmapNumeric(myNumericUpDown);

            if ((triggeredReadProcess || triggeredMapProcess) && _progMode == ProgMode.None)
            {
                for (int i = 0; i < numericList.Count; i++)
                {
                    if (numericList[i] == myNumericUpDown)
                    {
                        isNumericChanged[i] = true;
                    }
                }
            }
        }

        /*
         * Purpose: Hide the arrows on the right side of the NumericUpDown
         */
        private void MyNumeric_Paint(object sender, PaintEventArgs e)
        {
            // Attached only when UpDown is "0"; the numeric's surface is filled with the window
            // color so the area of the hidden arrow control shows blank.
            base.OnPaint(e);
            e.Graphics.Clear(SystemColors.Window);
        }

        /*
         * Purpose: Prevents isToggleChanged from constantly changing when the "Read" button is pressed
         */
        private void MyToggleBox_CheckedChanged(object sender, EventArgs e)
        {
            // Same tracking rule as the other controls, keyed on the toggle's CheckedChanged.
            MetroToggle myToggleBox = sender as MetroToggle;
            if ((triggeredReadProcess || triggeredMapProcess) && _progMode == ProgMode.None)
            {
                for (int i = 0; i < toggleList.Count; i++)
                {
                    if (toggleList[i] == myToggleBox)
                    {
                        isToggleChanged[i] = true;
                    }
                }
            }
        }

        /*
         * Purpose: Doing error handling on XML element
         */
        private String switchSuperscript(Int32 index)
        {
            // Returns an ordinal suffix with a trailing space for the error messages: 1 gives "st
            // ", 2 "nd ", 3 "rd ", and every other number, 11 and 21 included, gives "th ".
            String returnValue = null;
            switch (index)
            {

                case 1:
                    returnValue = "st ";
                    break;
                case 2:
                    returnValue = "nd ";
                    break;
                case 3:
                    returnValue = "rd ";
                    break;
                default:
                    returnValue = "th ";
                    break;
            }

            return returnValue;
        }

        /*
         * Purpose: Doing error handling on XML attribute
         */
        private void xmlErrorHandling(String attribute, int attributeCount, String buttonName)
        {
            // Example: attribute "Type", count 2 and page "Setup" produce a message ending "for
            // the 2nd Setup element.".
            msg.load("Please check your " + cboProductName + " XML file's format", "The " + attribute + " attribute does not exist for the " + attributeCount + switchSuperscript(attributeCount) + buttonName + " element.", true);
        }

        /*
         * Purpose: Makes sure that each page does not have more than nine buttons on top
         */
        private bool addButtonsToList(XmlReader xmlInputStream)
        {
            // Acts only on the root element named "A" + product; each attribute value, not its
            // name, becomes a page name, in attribute order.
            bool isError = false;
            if (xmlInputStream.Name == ("A" + cboProductName))
            {
                if (xmlInputStream.HasAttributes)
                {
                    for (int i = 0; i < xmlInputStream.AttributeCount; i++)
                    {
                        // A value longer than 15 characters stops the scan; names read before it
                        // stay in buttonNames.
                        if (xmlInputStream.GetAttribute(i).ToString().Length > 15)
                        {
                            msg.load("Please check your " + cboProductName + " XML file's format", "The " + (i + 1) + switchSuperscript(i + 1)
                                + "button attribute has exceeded the maximum character length of 15", true);
                            isError = true;
                            break;
                        }
                        else
                        {
                            buttonNames.Add(xmlInputStream.GetAttribute(i).ToString());
                        }
                    }

                }
                else
                {
                    // A root element with no attributes defines no pages and is treated as an
                    // error.
                    msg.load("Please check your " + cboProductName + " XML file's format", "The A" + cboProductName + " element does not contain any buttons", true);
                    isError = true;
                }
            }

            return isError;
        }

        /*
         * Purpose: Stores the configuration commands that are not on a page specific basis
         */
        private bool storeGeneralConfigurationCommands(XmlReader xmlInputStream)
        {
            // ReadElementContentAsString moves the reader past the element's end, so in the same
            // pass loadXML's page check compares the following node's name.
            String sPostWaitTime = null;
            if (xmlInputStream.Name == ("ProductName"))
            {
                productName = xmlInputStream.ReadElementContentAsString();
                // An empty ProductName is fatal; the title and display show this value.
                if (productName == "")
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The ProductName element does not contain any values. \nPlease enter in the product's full name in the ProductName element, ex)<ProductName>12-84-0000</ProductName> \nThe product name will be displayed on top of the configuration tool.", true);
                    return true;
                }
                else if (productName.Length > 60)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The <ProductName> element's value has exceeded the maximum character length of 60", true);
                    return true;
                }
            }
            else if (xmlInputStream.Name == ("Config"))
            {
                // The Config command is stored as is; only its length is checked here.
                configCommand = xmlInputStream.ReadElementContentAsString();
                if (configCommand.Length > 100)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The <Config> element's value has exceeded the maximum character length of 100 ", true);
                    return true;
                }
            }
            else if (xmlInputStream.Name == ("PostWaitTime"))
            {
                sPostWaitTime = xmlInputStream.ReadElementContentAsString();
                // An empty PostWaitTime is not fatal: a notice is shown and 1000 ms is used.
                if (sPostWaitTime == "")
                {
                    msg.load("The PostWaitTime element has been left empty", "\nThe post wait time has been set to 1 second", false);
                    postWaitTime = 1000;
                }
                else
                {
                    try
                    {
                        postWaitTime = Int32.Parse(sPostWaitTime);
                        // Accepted range is 1000 to 600000 ms inclusive: 999 and 600001 are
                        // rejected, 1000 and 600000 pass.
                        if (postWaitTime < 1000)
                        {
                            msg.load("Please check your " + cboProductName + " XML file's format", "The <PostWaitTime> element's value is smaller than 1000ms", true);
                            return true;
                        }
                        else if (postWaitTime > 600000)
                        {
                            msg.load("Please check your " + cboProductName + " XML file's format", "The <PostWaitTime> element's value is larger than 600000ms (10 minutes)", true);
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        // Non-numeric text and values outside Int32 both land here.
                        msg.load("Please check your " + cboProductName + " XML file's format", "Only numerical values are allowed in the PostWaitTime element", true);
                        return true;
                    }
                }
            }
            else if (xmlInputStream.Name == ("MapSupport"))
            {
                // An empty MapSupport element leaves mapCommand as "", which still means no map
                // support.
                mapCommand = xmlInputStream.ReadElementContentAsString();
                if (mapCommand.Length > 100)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The <MapSupport> element's value has exceeded the maximum character length of 100 ", true);
                    return true;
                }
            }

            return false;

        }

        /*
         * Purpose: Validates the page specific configuration commands
         */
        private bool validateCompulsoryAttributeValues(XmlReader xmlInputStream, String type, int elementCount, int i)
        {
            // Checks run in order and the first failure is reported; elementCount + 1 is used
            // because the caller increments its count only after this call. Type is checked first,
            // so the type.ToLower calls below never see null here.
            if (xmlInputStream.GetAttribute("Type") == null)
            {
                xmlErrorHandling("Type", elementCount + 1, buttonNames[i]);
                return true;
            }
            else if (xmlInputStream.GetAttribute("Name") == null)
            {
                xmlErrorHandling("Name", elementCount + 1, buttonNames[i]);
                return true;
            }
            else if (xmlInputStream.GetAttribute("Name").ToString().Length > 20 && type.ToLower() != "label")
            {
                msg.load("Please check your " + cboProductName + " XML file's format", "The name that you specified for the " + (elementCount + 1) + switchSuperscript(elementCount + 1) + buttonNames[i] + " element has exceeded the maximum character length of 20", true);
                return true;
            }
            else if (xmlInputStream.GetAttribute("Name").ToString().Length > 50 && type.ToLower() == "label")
            {
                msg.load("Please check your " + cboProductName + " XML file's format", "The name that you specified for the " + (elementCount + 1) + switchSuperscript(elementCount + 1) + buttonNames[i] + " element has exceeded the maximum character length of 50", true);
                return true;
            }
            else
            {
                // Labels carry no Command or Ask, so only other types need these checks.
                if (type.ToLower() != "label")
                {
                    if (xmlInputStream.GetAttribute("Command") == null)
                    {
                        xmlErrorHandling("Command", elementCount + 1, buttonNames[i]);
                        return true;
                    }
                    else if (xmlInputStream.GetAttribute("Command").ToString().Length > 100)
                    {
                        msg.load("Please check your " + cboProductName + " XML file's format", "The command that you specified for the " + (elementCount + 1) + switchSuperscript(elementCount + 1) + buttonNames[i] + " element has exceeded the maximum character length of 100", true);
                        return true;
                    }
                    else if (xmlInputStream.GetAttribute("Ask") == null && mapCommand == "")
                    {
                        xmlErrorHandling("Ask", elementCount + 1, buttonNames[i]);
                        return true;
                    }
                    else if (mapCommand == "" && xmlInputStream.GetAttribute("Ask").ToString().Length > 100)
                    {
                        msg.load("Please check your " + cboProductName + " XML file's format", "The Ask Command that you specified for the " + (elementCount + 1) + switchSuperscript(elementCount + 1) + buttonNames[i] + " element has exceeded the maximum character length of 100", true);
                        return true;
                    }
                }
                return false;
            }
        }

        /*
         * Purpose: Generates a text box element and adds it to its list
         */
        private void initializeTextBox(XmlReader xmlInputStream, int LocationX, int LocationY)
        {
            // Each control gets its own tooltip showing the Msg attribute; the text box and its
            // command and ask are appended at the same index in the three lists.
            System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
            TextBox myTextBox = new TextBox
            {
                Location = new System.Drawing.Point(LocationX, LocationY),
                Name = xmlInputStream.GetAttribute("Name").ToString(),
                AutoSize = true
            };
            toolTip.SetToolTip(myTextBox, xmlInputStream.GetAttribute("Msg"));
            myTextBox.TextChanged += new EventHandler(MyTextBlock_TextChanged);

            textList.Add(myTextBox);
            // Command is read with ToString, so a missing Command throws here, and loadXML's catch
            // shuts the program down.
            textCmd.Add(xmlInputStream.GetAttribute("Command").ToString());
            textAsk.Add(xmlInputStream.GetAttribute("Ask"));
        }

        /*
         * Purpose: Generates a combo box element and adds it to its list
         */
        private void initializeComboBox(XmlReader xmlInputStream, int LocationX, int LocationY)
        {
            // The item list is filled later by validatingComboBoxAttributes from the Data
            // attribute.
            System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
            ComboBox myComboBox = new ComboBox
            {
                Location = new System.Drawing.Point(LocationX, LocationY),
                Width = 100,
                Name = xmlInputStream.GetAttribute("Name").ToString()
            };
            toolTip.SetToolTip(myComboBox, xmlInputStream.GetAttribute("Msg"));
            myComboBox.SelectedIndexChanged += new EventHandler(MyComboBox_SelectedIndexChanged);

            comboCmd.Add(xmlInputStream.GetAttribute("Command").ToString());
            comboList.Add(myComboBox);
            comboAsk.Add(xmlInputStream.GetAttribute("Ask"));
        }

        /*
         * Purpose: Generates a numeric element and adds it to its list
         */
        private void initializeNumericUpDown(XmlReader xmlInputStream, int LocationX, int LocationY)
        {
            // Defaults are two decimal places, range 0 to 1,000,000,000 and increment 1;
            // validatingNumericUpDown can override each of them.
            System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
            NumericUpDown myNumeric = new NumericUpDown
            {
                Location = new System.Drawing.Point(LocationX, LocationY),
                DecimalPlaces = 2,
                Increment = 1,
                Minimum = 0,
                Maximum = 1000000000,
                Width = 100,
                Name = xmlInputStream.GetAttribute("Name").ToString()
            };
            toolTip.SetToolTip(myNumeric, xmlInputStream.GetAttribute("Msg"));
            myNumeric.TextChanged += new EventHandler(MyNumeric_TextChanged);

            numericCmd.Add(xmlInputStream.GetAttribute("Command").ToString());
            numericList.Add(myNumeric);
            numericAsk.Add(xmlInputStream.GetAttribute("Ask"));
        }

        /*
         * Purpose: Generates a toggle element and adds it to its list
         */
        private void initializeToggleBox(XmlReader xmlInputStream, int LocationX, int LocationY)
        {
            // The toggle has no separate attribute validator; its command and ask are appended at
            // the same index as the control.
            System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
            MetroToggle myToggle = new MetroToggle
            {
                Location = new System.Drawing.Point(LocationX, LocationY),
                Width = 100,
                Height = 15,
                UseCustomBackColor = true,
                Name = xmlInputStream.GetAttribute("Name").ToString()
            };
            myToggle.CheckedChanged += new EventHandler(MyToggleBox_CheckedChanged);
            toolTip.SetToolTip(myToggle, xmlInputStream.GetAttribute("Msg"));

            toggleCmd.Add(xmlInputStream.GetAttribute("Command").ToString());
            toggleList.Add(myToggle);
            // ToString is called on Ask here, so a toggle without an Ask attribute throws, and
            // loadXML's catch shuts the program down.
            toggleAsk.Add(xmlInputStream.GetAttribute("Ask").ToString());
        }

        private bool validatingTextBoxAttributes(XmlReader xmlInputStream, int elementCount, int i)
        {
            // Works on the text box just added at the end of textList; with no Max attribute,
            // input is capped at 300 characters.
            if (xmlInputStream.GetAttribute("Max") == null)
            {
                textList[textList.Count - 1].MaxLength = 300;
            }
            else
            {

                try
                {
                    // A non-number, or a value MaxLength refuses such as a negative one, lands in
                    // the catch and is reported.
                    textList[textList.Count - 1].MaxLength = Int32.Parse(xmlInputStream.GetAttribute("Max"));
                }
                catch (Exception e)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The Maximum Length that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element was invalid", true);
                    return true;
                }
            }


            // Numerical is optional; "1" attaches the digit filter, "0" leaves input open and any
            // other value is an error.
            if (xmlInputStream.GetAttribute("Numerical") != null)
            {
                if (xmlInputStream.GetAttribute("Numerical").ToString() != "1" && xmlInputStream.GetAttribute("Numerical").ToString() != "0")
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The Numerical value that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element can only have values of \"1\" or \"0\"", true);
                    return true;
                }
                else if (Convert.ToBoolean(Convert.ToInt32(xmlInputStream.GetAttribute("Numerical").ToString())))
                {
                    textList[textList.Count - 1].KeyPress += new KeyPressEventHandler(MyTextBlock_KeyPress);
                }


            }

            return false;
        }

        private bool validatingComboBoxAttributes(XmlReader xmlInputStream, int elementCount, int i)
        {

            // Data is required for a combo box, since its items come only from this attribute.
            if (xmlInputStream.GetAttribute("Data") == null)
            {
                xmlErrorHandling("Data", elementCount, buttonNames[i]);
                return true;
            }

            String list = xmlInputStream.GetAttribute("Data");
            // Items are split on single spaces and their order fixes their index, which is the
            // value sent to the device: Data "Off On Auto" makes "On" send 1. Two spaces in a row
            // produce an empty item.
            String[] items = list.Split(' ');

            foreach (String value in items)
            {
                if (value.Length > 15)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The Combo Box that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element has an item that exceeds 15 characters in length", true);
                    return true;
                }
                else
                {
                    comboList[comboList.Count - 1].Items.Add(value);
                }
            }

            // A single item only triggers a warning; the method still reports no error.
            if (comboList[comboList.Count - 1].Items.Count == 1)
            {
                msg.load("Please check your " + cboProductName + " XML file's format", "The Combo Box that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element only has one item", true);
            }

            return false;
        }

        private bool validatingNumericUpDown(XmlReader xmlInputStream, int elementCount, int i)
        {
            // NumericUpDown itself rejects negative values and values above 99, which also reach
            // the catch; values from 51 to 99 are refused by the check below.
            if (xmlInputStream.GetAttribute("DecimalPlaces") != null)
            {
                try
                {
                    numericList[numericList.Count - 1].DecimalPlaces = Int32.Parse(xmlInputStream.GetAttribute("DecimalPlaces"));
                    if (numericList[numericList.Count - 1].DecimalPlaces > 50)
                    {
                        msg.load("Please check your " + cboProductName + " XML file's format", "The DecimalPlaces that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element exceeds the maximum value of 50", true);
                        return true;
                    }
                }
                catch (Exception e)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The DecimalPlaces that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element has an invalid value", true);
                    return true;
                }
            }

            if (xmlInputStream.GetAttribute("Min") != null)
            {
                try
                {
                    // Min and Max are parsed as float, then converted to decimal.
                    numericList[numericList.Count - 1].Minimum = (Decimal)float.Parse(xmlInputStream.GetAttribute("Min"));
                }
                catch (Exception e)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The Minimum Value that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element has an invalid value", true);
                    return true;
                }
            }

            if (xmlInputStream.GetAttribute("Max") != null)
            {
                try
                {
                    // NumericUpDown keeps Minimum ≤ Maximum by moving the other bound. Min "50"
                    // with Max "10" sets Minimum to 50, then setting Maximum to 10 lowers Minimum
                    // to 10, so an inverted range ends up equal and is caught below.
                    numericList[numericList.Count - 1].Maximum = (Decimal)float.Parse(xmlInputStream.GetAttribute("Max"));
                }
                catch (Exception e)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The Maximum Value that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element has an invalid value", true);
                    return true;
                }
            }

            // Equal bounds, whether written so or produced by an inverted range, are treated as an
            // error.
            if (numericList[numericList.Count - 1].Minimum == numericList[numericList.Count - 1].Maximum)
            {
                msg.load("Please check your " + cboProductName + " XML file's format", "The " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element has a larger minimum value than the maximum", true);
                return true;
            }

            if (xmlInputStream.GetAttribute("Increment") != null)
            {
                try
                {
                    numericList[numericList.Count - 1].Increment = (Decimal)float.Parse(xmlInputStream.GetAttribute("Increment"));
                }
                catch (Exception e)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The Increment value that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element has an invalid value", true);
                    return true;
                }
            }

            // "0" hides the numeric's first child control and adds the paint handler that blanks
            // its area; "1" keeps the default look.
            if (xmlInputStream.GetAttribute("UpDown") != null)
            {
                if (xmlInputStream.GetAttribute("UpDown").ToString() == "1" || xmlInputStream.GetAttribute("UpDown").ToString() == "0")
                {
                    if (!Convert.ToBoolean(Convert.ToInt32(xmlInputStream.GetAttribute("UpDown").ToString())))
                    {
                        numericList[numericList.Count - 1].Controls[0].Visible = false;
                        numericList[numericList.Count - 1].Paint += new PaintEventHandler(MyNumeric_Paint);
                    }
                }
                else
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The UpDown value that you specified for the " + elementCount + switchSuperscript(elementCount) + buttonNames[i] + " element can only have values of \"1\" or \"0\"", true);
                    return true;
                }
            }

            return false;
        }

        /*
         * Purpose: Dynamically loads the pages by parsing the attributes in the XML file
         */
        private void loadXML()
        {
            //Boolean used to determine move to third column
            bool checkThirdColumn = false;
            bool isError = false;
            int tmpLocationY = 0;
            // Labels sit at x 20 and controls at x 180, one row every 25 px, until the second
            // column starts.
            int controlLocationX = 180;
            int elementCount = 0;
            int widestPage = 0;
            int labelLocationX = 20;
            // Example: product "X1" opens "AX1.xml" in the current directory.
            xmlAddress = ("A" + cboProductName) + ".xml";
            try
            {
                String attribute;
                String buttonToLoad;
                FileStream inputStream = new FileStream(xmlAddress, FileMode.Open, FileAccess.Read);
                XmlReader xmlInputStream = XmlReader.Create(inputStream);
                // The loop stops at the first error; any validator returning true ends parsing
                // after the current element.
                while (xmlInputStream.Read() && inputStream != null && !isError)
                {
                    // Only elements with content are handled, so a self-closing element is
                    // skipped.
                    if (xmlInputStream.NodeType == XmlNodeType.Element && !xmlInputStream.IsEmptyElement)
                    {
                        //Add button names to be displayed to a List
                        isError = addButtonsToList(xmlInputStream);

                        //Extract the configuration commands
                        isError = storeGeneralConfigurationCommands(xmlInputStream) || isError;

                        // A page is built when the current element's name equals one of the page
                        // names.
                        for (int i = 0; i < buttonNames.Count; i++)
                        {
                            if (xmlInputStream.Name == buttonNames[i])
                            {
                                // Layout state resets for each page, so every page starts in the
                                // first column at the top.
                                elementCount = 0;
                                tmpLocationY = 0;
                                controlLocationX = 180;
                                checkThirdColumn = false;
                                labelLocationX = 20;
                                buttonToLoad = buttonNames[i].ToString();

                                // Every page's group box is placed at the same spot; only the one
                                // brought to front by button_Click is visible.
                                GroupBox myGroupBox = new GroupBox
                                {
                                    Text = xmlInputStream.Name,
                                    Location = new System.Drawing.Point(212, 72),
                                    Width = 380,
                                    Height = 365,
                                    Font = new System.Drawing.Font("Segoe UI", 12.50F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                                    ForeColor = Color.FromArgb(0, 87, 217)
                                };

                                //Get rid of any spaces in the name (spaces are not allowed controls)
                                buttonToLoad = buttonToLoad.Replace(" ", string.Empty);
                                // The box Name is the page name without spaces, while its Text
                                // keeps the original name.
                                myGroupBox.Name = buttonToLoad;

                                // The panel sits at (7, 22) inside the group box, offset from the
                                // box's own location; its Text keeps the page name, which
                                // highlightButton matches against button text.
                                MetroPanel myPanel = new MetroPanel
                                {
                                    Text = xmlInputStream.Name,
                                    Location = new System.Drawing.Point(myGroupBox.Location.X - 205, myGroupBox.Location.Y - 50),
                                    Height = 340,
                                    Width = 370,
                                    AutoScroll = true,
                                    Font = new System.Drawing.Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)))
                                };

                                myGroupBox.Controls.Add(myPanel);
                                groupBoxList.Add(myGroupBox);
                                panelList.Add(myPanel);

                                //Move to all the child attributes of the groupbox(<buttonname>)
                                if (xmlInputStream.ReadToDescendant(buttonNames[i]))
                                {
                                    //Loops until all the attributes are read
                                    do
                                    {
                                        // A missing Type is reported by the validator, after which
                                        // attribute.ToLower throws and the outer catch shuts the
                                        // program down.
                                        attribute = xmlInputStream.GetAttribute("Type");

                                        isError = validateCompulsoryAttributeValues(xmlInputStream, attribute, elementCount, i) || isError;

                                        //Determines Type of Product Control
                                        if (attribute.ToLower() == "text box")
                                        {
                                            // The count is raised before the type validator runs,
                                            // so validators receive it already 1-based and use it
                                            // directly in messages.
                                            elementCount += 1;
                                            initializeTextBox(xmlInputStream, controlLocationX, tmpLocationY);
                                            isError = validatingTextBoxAttributes(xmlInputStream, elementCount, i) || isError;
                                            // The control was appended to the end of its list by
                                            // the initializer, so Count - 1 is the one just built.
                                            myPanel.Controls.Add(textList[textList.Count - 1]);
                                        }
                                        else if (attribute.ToLower() == "combo box")
                                        {
                                            elementCount += 1;
                                            initializeComboBox(xmlInputStream, controlLocationX, tmpLocationY);
                                            isError = validatingComboBoxAttributes(xmlInputStream, elementCount, i) || isError;
                                            myPanel.Controls.Add(comboList[comboList.Count - 1]);
                                        }
                                        else if (attribute.ToLower() == "numeric")
                                        {
                                            elementCount += 1;
                                            initializeNumericUpDown(xmlInputStream, controlLocationX, tmpLocationY);
                                            isError = validatingNumericUpDown(xmlInputStream, elementCount, i) || isError;
                                            myPanel.Controls.Add(numericList[numericList.Count - 1]);
                                        }
                                        //Toggle Button
                                        else if (attribute.ToLower() == "toggle")
                                        {
                                            elementCount += 1;
                                            initializeToggleBox(xmlInputStream, controlLocationX, tmpLocationY);
                                            myPanel.Controls.Add(toggleList[toggleList.Count - 1]);

                                        }
                                        //Label Button
                                        else if (attribute.ToLower() == "label")
                                        {
                                            // A help label whose Name holds a .pdf path also sets
                                            // pdfHelpAddress, which label_Click uses.
                                            if (xmlInputStream.GetAttribute("Name").IndexOf(".pdf") > -1)
                                            {
                                                pdfHelpAddress = xmlInputStream.GetAttribute("Name");
                                            }
                                            elementCount += 1;
                                        }
                                        else
                                        {
                                            // An unsupported type ends this page's loop; the page
                                            // is still added below, but isError stops the outer
                                            // parse.
                                            msg.load("Please check your " + cboProductName + " XML file's format", "The type \"" + attribute + "\" that you specified for the " + (elementCount + 1) + switchSuperscript(elementCount + 1) + buttonNames[i] + " element is not supported", true);
                                            isError = true;
                                            break;
                                        }

                                        //Create a label and display the Name attribute
                                        MetroLabel myLabel = new MetroLabel
                                        {
                                            Text = xmlInputStream.GetAttribute("Name").ToString(),
                                            Location = new System.Drawing.Point(labelLocationX, tmpLocationY),
                                            AutoSize = true,
                                        };
                                        // Only on a page whose name contains "Help" do labels get
                                        // special handling; labels on other pages stay plain.
                                        if (myGroupBox.Name.IndexOf("Help") > -1)
                                        {
                                            if (myLabel.Text.IndexOf(".pdf") > -1)
                                            {
                                                myLabel.Text = "Help (Adobe pdf)";
                                                myLabel.UseCustomForeColor = true;
                                                myLabel.BackColor = Color.Blue;
                                                myLabel.ForeColor = Color.Blue;
                                                myLabel.Click += new EventHandler(label_Click);
                                                myLabel.Cursor = Cursors.Hand;

                                            }
                                            else if (myLabel.Text.IndexOf("www.galritro.com/") > -1)
                                            {
                                                myLabel.Text = "All rights reserved.";
                                            }
                                            else if (myLabel.Text.IndexOf("http://www.galritro.com") > -1)
                                            {
                                                myLabel.UseCustomForeColor = true;
                                                myLabel.BackColor = Color.Blue;
                                                myLabel.ForeColor = Color.Blue;
                                                myLabel.Click += new EventHandler(label_Click);
                                                myLabel.Cursor = Cursors.Hand;
                                            }
                                            else
                                            {
                                                // Other help labels become selectable so their text
                                                // can be copied.
                                                myLabel.LabelMode = MetroLabelMode.Selectable;
                                            }

                                        }

                                        myPanel.Controls.Add(myLabel);

                                        //Changes tmpLocationY for the next UI Control
                                        tmpLocationY += 25;

                                        //Once more than twelve elements are populated, move to the next column
                                        if (elementCount > 12 && !checkThirdColumn)
                                        {
                                            // elementCount passes 12 after the 13th element, so
                                            // the first column holds 13 rows (y 0 to 300) and
                                            // elements 14 to 26 go to the column with labels at x
                                            // 400 and controls at x 560.
                                            checkThirdColumn = true;
                                            tmpLocationY = 0;
                                            controlLocationX = 560;
                                            labelLocationX = 400;
                                        }
                                    } while
                                        (
                                            xmlInputStream.ReadToNextSibling(buttonNames[i])
                                        );

                                    // widestPage keeps the largest element count of any page,
                                    // which decides whether the form is widened below.
                                    if (elementCount > widestPage)
                                    {
                                        widestPage = elementCount;
                                    }

                                    // 26 is two full columns of 13; a 27th element is fatal.
                                    if (elementCount > 26)
                                    {
                                        msg.load("Please check your " + cboProductName + " XML file's format", "The number of total elements exceeds 26 for your " + buttonNames[i] + " element", true);
                                        isError = true;
                                        break;
                                    }

                                    // The group box is shown only when the page element has
                                    // children, though its entry was already added to groupBoxList
                                    // and panelList.
                                    Controls.Add(myGroupBox);
                                }
                            }
                        }
                    }
                }

                //If widestPage is larger than twelve, then widen all pages to 760 wide and move all buttons accordingly
                if (widestPage > 12)
                {
                    for (int i = 0; i < groupBoxList.Count; i++)
                    {
                        groupBoxList[i].Width = 760;
                        panelList[i].Width = 750;
                    }

                    // The page widens from 380 to 760 px, so the form grows to 1300 and the fixed
                    // controls shift right by the same 380 px.
                    Width = 1300;
                    performRelocation();
                }

                //Close the input stream
                inputStream.Close();
                inputStream.Dispose();

                xmlInputStream.Close();
                xmlInputStream.Dispose();

                // These checks run after parsing; each failure shows its message and closes both
                // forms.
                if (isError)
                {
                    programShutDown();
                }
                // No page names means the root element "A" + product was not found, so the file
                // does not match its own name.
                if (buttonNames.Count == 0)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The Parent element is not used in the correct format, it does not match the name of the xml file\nex) <A" + cboProductName + "></A" + cboProductName + ">", true);
                    programShutDown();
                }
                if (productName == null)
                {
                    msg.load("Please check your " + cboProductName + " XML file's format", "The ProductName element is not used in the correct format\nex) <ProductName>12-84-0000</ProductName>", true);
                    programShutDown();
                }

                // Still the -100 sentinel means no PostWaitTime element appeared; the 1000 ms
                // default is used with a notice only.
                if (postWaitTime == -100)
                {
                    msg.load("Could not locate the PostWaitTime element \nex) <PostWaitTime>5000</PostWaitTime>", "\nThe post wait time has been set to 1 second", false);
                    postWaitTime = 1000;
                }

                // Completes the "Product: " line that openPort wrote.
                rtbDisplay.AppendText(productName);
            }
            catch (Exception e)
            {
                // Catches a missing file, malformed XML and null attributes during parsing; all of
                // them shut the program down.
                msg.load(e.Message, "Please check if your " + cboProductName + " XML file is written in the correct format and located at the correct location.", true);
                programShutDown();
            }
        }

        /*
         *  Purpose: Move all other controllers to the right so that the third column can be displayed
         */
        private void performRelocation()
        {
            // Each fixed control moves right by 380 px, the width added to the pages; the spinner
            // moves only 190.
            buttonRead.Location = new Point(buttonRead.Location.X + 380, buttonRead.Location.Y);
            buttonProgram.Location = new Point(buttonProgram.Location.X + 380, buttonProgram.Location.Y);
            buttonLoadConfig.Location = new Point(buttonLoadConfig.Location.X + 380, buttonLoadConfig.Location.Y);
            buttonSaveConfig.Location = new Point(buttonSaveConfig.Location.X + 380, buttonSaveConfig.Location.Y);
            rtbDisplay.Location = new Point(rtbDisplay.Location.X + 380, rtbDisplay.Location.Y);
            GalritroLogo.Location = new Point(GalritroLogo.Location.X + 380, GalritroLogo.Location.Y);
            progressSpinner.Location = new Point(progressSpinner.Location.X + 190, progressSpinner.Location.Y);
            configProgram.Location = new Point(configProgram.Location.X + 380, configProgram.Location.Y);
            saveIcon.Location = new Point(saveIcon.Location.X + 380, saveIcon.Location.Y);
        }

        #endregion

        #region ProductParametersMethods
        /*
         * Purpose: Determines the command that is being sent to the device
         */
        private String switchCommand(ProgMode _progMode)
        {
            // Gives the set command of the current control for the current type; for None, or an
            // index past the list's end, there is no command to return.
            String cmd = null;
            switch (_progMode)
            {
                case ProgMode.TextBox:
                    cmd = textCmd[GlobalIndex];
                    break;

                case ProgMode.ComboBox:
                    cmd = comboCmd[GlobalIndex];
                    break;

                case ProgMode.Numeric:
                    cmd = numericCmd[GlobalIndex];
                    break;

                case ProgMode.Toggle:
                    cmd = toggleCmd[GlobalIndex];
                    break;
            }
            return cmd;
        }

        /*
         * Purpose: Extracts the value from the element and converts it to a string
         */
        private String extractValue(int _progMode)
        {
            // Takes an int so it can be called with either (int)_progMode or (int)_validationMode,
            // which share the values 0–3; 4 (None) falls through and returns null. From a worker
            // thread, Invoke runs the read on the UI thread and waits, so currentValue is set
            // before the return.
            String currentValue = null;
            switch (_progMode)
            {
                case 0:
                    if (textList[GlobalIndex].InvokeRequired)
                    {
                        textList[GlobalIndex].Invoke(new MethodInvoker(
                        delegate { currentValue = textList[GlobalIndex].Text; }));
                    }
                    else
                    {
                        currentValue = textList[GlobalIndex].Text;
                    }
                    break;

                case 1:
                    if (comboList[GlobalIndex].InvokeRequired)
                    {
                        comboList[GlobalIndex].Invoke(new MethodInvoker(
                        delegate { currentValue = comboList[GlobalIndex].SelectedIndex.ToString(); }));
                    }
                    else
                    {
                        // A combo box reports its selected index, -1 when nothing is selected,
                        // which matches the index form populateField expects back.
                        currentValue = comboList[GlobalIndex].SelectedIndex.ToString();
                    }
                    break;

                case 2:
                    if (numericList[GlobalIndex].InvokeRequired)
                    {
                        numericList[GlobalIndex].Invoke(new MethodInvoker(
                        delegate { currentValue = numericList[GlobalIndex].Value.ToString(); }));
                    }
                    else
                    {
                        // The decimal value is formatted with the current culture, so the decimal
                        // separator follows the system's regional settings.
                        currentValue = numericList[GlobalIndex].Value.ToString();
                    }
                    break;

                case 3:
                    if (toggleList[GlobalIndex].InvokeRequired)
                    {
                        toggleList[GlobalIndex].Invoke(new MethodInvoker(
                        delegate { currentValue = Convert.ToInt32(toggleList[GlobalIndex].Checked).ToString(); }));
                    }
                    else
                    {
                        // A toggle reports "1" when on and "0" when off.
                        currentValue = Convert.ToInt32(toggleList[GlobalIndex].Checked).ToString();
                    }
                    break;
            }

            return currentValue;
        }

        /*
         * Purpose: Extracts the control element name
         */
        private String extractElement(ProgMode _progMode)
        {
            // Returns the Name of the current control of the given type, matching the page's label
            // text; for None it returns null.
            String currentValue = null;
            switch (_progMode)
            {

                case ProgMode.TextBox:
                    currentValue = textList[GlobalIndex].Name;
                    break;

                case ProgMode.ComboBox:
                    currentValue = comboList[GlobalIndex].Name;
                    break;

                case ProgMode.Numeric:
                    currentValue = numericList[GlobalIndex].Name;
                    break;

                case ProgMode.Toggle:
                    currentValue = toggleList[GlobalIndex].Name;
                    break;
            }

            return currentValue;
        }

        /*
         * Purpose: Highlights the UI Control
         */
        private void highlightElement(ProgMode _progMode, bool reset)
        {
            // reset false paints the current control yellow, true restores its default back color;
            // from a worker thread BeginInvoke is used, so the worker does not wait for the
            // change.
            switch (_progMode)
            {

                case ProgMode.TextBox:
                    if (textList[GlobalIndex].InvokeRequired)
                    {
                        if (!reset)
                        {
                            textList[GlobalIndex].BeginInvoke(new Action(() => textList[GlobalIndex].BackColor = Color.Yellow));
                        }
                        else
                        {
                            textList[GlobalIndex].BeginInvoke(new Action(() => textList[GlobalIndex].ResetBackColor()));
                        }
                    }
                    else
                    {
                        if (!reset)
                        {
                            textList[GlobalIndex].BackColor = Color.Yellow;
                        }
                        else
                        {
                            textList[GlobalIndex].ResetBackColor();
                        }
                    }
                    break;

                case ProgMode.ComboBox:
                    if (comboList[GlobalIndex].InvokeRequired)
                    {
                        if (!reset)
                        {
                            comboList[GlobalIndex].BeginInvoke(new Action(() => comboList[GlobalIndex].BackColor = Color.Yellow));
                        }
                        else
                        {
                            comboList[GlobalIndex].BeginInvoke(new Action(() => comboList[GlobalIndex].ResetBackColor()));
                        }
                    }
                    else
                    {
                        if (!reset)
                        {
                            comboList[GlobalIndex].BackColor = Color.Yellow;
                        }
                        else
                        {
                            comboList[GlobalIndex].ResetBackColor();
                        }
                    }
                    break;

                case ProgMode.Numeric:
                    if (numericList[GlobalIndex].InvokeRequired)
                    {
                        if (!reset)
                        {
                            numericList[GlobalIndex].BeginInvoke(new Action(() => numericList[GlobalIndex].BackColor = Color.Yellow));
                        }
                        else
                        {
                            numericList[GlobalIndex].BeginInvoke(new Action(() => numericList[GlobalIndex].ResetBackColor()));
                        }
                    }
                    else
                    {
                        if (!reset)
                        {
                            numericList[GlobalIndex].BackColor = Color.Yellow;
                        }
                        else
                        {
                            numericList[GlobalIndex].ResetBackColor();
                        }
                    }
                    break;

                case ProgMode.Toggle:
                    if (toggleList[GlobalIndex].InvokeRequired)
                    {
                        if (!reset)
                        {
                            toggleList[GlobalIndex].BeginInvoke(new Action(() => toggleList[GlobalIndex].BackColor = Color.Yellow));
                        }
                        else
                        {
                            toggleList[GlobalIndex].BeginInvoke(new Action(() => toggleList[GlobalIndex].ResetBackColor()));
                        }
                    }
                    else
                    {
                        if (!reset)
                        {
                            toggleList[GlobalIndex].BackColor = Color.Yellow;
                        }
                        else
                        {
                            toggleList[GlobalIndex].ResetBackColor();
                        }
                    }
                    break;
            }
        }

        /*
         * Purpose: Highlights the button that has invalid elements
         */
        private void highlightButton(Control control)
        {
            // The control passed in is a page's panel, whose Text is the page name, so it matches
            // the side button with the same text. The selected shade becomes flagged-selected
            // (204, 73, 16); any other unflagged shade becomes flagged (250, 117, 60).
            for (int i = 0; i < buttonList.Count; i++)
            {
                if (buttonList[i].Text == control.Text)
                {                    
                    if (buttonList[i].BackColor == Color.FromArgb(0, 87, 217))
                    {
                        buttonList[i].BackColor = Color.FromArgb(204, 73, 16);
                    }
                    else if (buttonList[i].BackColor != Color.FromArgb(204, 73, 16))
                    {
                        buttonList[i].BackColor = Color.FromArgb(250, 117, 60);
                    }
                }
            }
        }

        /*
         * Purpose: Reset the button when it no longer has invalid elements
         */
        private void resetButtonColor(List<String> orangeButton)
        {
            // Each button named in the list is returned to plain, keeping selection:
            // flagged-selected becomes selected (0, 87, 217) and anything not selected becomes
            // plain (0, 173, 217).
            for (int i = 0; i < buttonList.Count; i++)
            {
                for (int k = 0; k < orangeButton.Count; k++)
                {
                    if (buttonList[i].Text == orangeButton[k])
                    {
                        if (buttonList[i].BackColor == Color.FromArgb(204, 73, 16))
                        {
                            buttonList[i].BackColor = Color.FromArgb(0, 87, 217);
                        }
                        else if (buttonList[i].BackColor != Color.FromArgb(0, 87, 217))
                        {
                            buttonList[i].BackColor = Color.FromArgb(0, 173, 217);
                        }
                    }
                }
            }
        }

        /*
         * Purpose: Shows the invalid UI elements
         */
        private void validateButton()
        {
            // Starts with every page name; a page with a marked control is flagged and dropped
            // from the list, so later resets for clean controls leave it flagged.
            List<String> buttonTempList = new List<string>();
            Control parentControl;
            String noResponseCommand = null;

            //Move all buttons to a temporary list and determine whether they have invalid elements
            for (int i = 0; i < buttonNames.Count; i++)
            {
                buttonTempList.Add(buttonNames[i]);
            }

            for (int i = 0; i < textList.Count; i++)
            {
                parentControl = textList[i].Parent;
                // A text box at its default color reads "Color [Window]"; yellow from an
                // unanswered ask, red from a bad value and gray from an INVALID reply all differ
                // and flag the page.
                if (textList[i].BackColor.ToString() != "Color [Window]")
                {
                    
                    highlightButton(parentControl);
                    buttonTempList.Remove(parentControl.Text);
                    // Collects one "Page / Control" line per marked control for the single message
                    // below.
                    noResponseCommand = noResponseCommand + parentControl.Text + " / " + textList[i].Name + "\n";
                }
                else
                {
                    resetButtonColor(buttonTempList);
                }
            }

            for (int i = 0; i < comboList.Count; i++)
            {
                parentControl = comboList[i].Parent;
                if (comboList[i].BackColor.ToString() != "Color [Window]")
                {
                    highlightButton(parentControl);
                    buttonTempList.Remove(parentControl.Text);
                    noResponseCommand = noResponseCommand + parentControl.Text + " / " + comboList[i].Name + "\n";
                }
                else
                {
                    resetButtonColor(buttonTempList);
                }
            }

            for (int i = 0; i < numericList.Count; i++)
            {
                parentControl = numericList[i].Parent;
                if (numericList[i].BackColor.ToString() != "Color [Window]")
                {
                    highlightButton(parentControl);
                    buttonTempList.Remove(parentControl.Text);
                    noResponseCommand = noResponseCommand + parentControl.Text + " / " + numericList[i].Name + "\n";
                }
                else
                {
                    resetButtonColor(buttonTempList);
                }
            }

            for (int i = 0; i < toggleList.Count; i++)
            {
                parentControl = toggleList[i].Parent;
                // Toggles are compared against opaque white written as ARGB rather than against
                // the window color.
                if (toggleList[i].BackColor.ToString() != "Color [A=255, R=255, G=255, B=255]")
                {
                    highlightButton(parentControl);
                    buttonTempList.Remove(parentControl.Text);
                    noResponseCommand = noResponseCommand + parentControl.Text + " / " + toggleList[i].Name + "\n";
                }
                else
                {
                    resetButtonColor(buttonTempList);
                }
            }

            // A message is shown only when some control was marked.
            if (noResponseCommand != null)
            {
                msg.load(noResponseCommand, "The above elements received an invalid response", true);
            }
        }

        /*
         *  Purpose: Populates the field with the latest update
         */
        private void populateField(ProgMode _progMode, String Response)
        {
            // colorRed is true unless the reply contains "INVALID": an INVALID reply disables the
            // control and paints it gray, while a reply that cannot be applied paints it red.
            bool colorRed = true;
            if (Response.IndexOf("INVALID") > -1){colorRed = false;}
            
            switch (_progMode)
            {
                case ProgMode.TextBox:                   
                    try
                    {
                        // Any text other than INVALID is accepted as is; success also clears a
                        // yellow or red mark left from earlier.
                        if (!colorRed) throw new FormatException(Response);
                        textList[GlobalIndex].Text = Response;
                        textList[GlobalIndex].ResetBackColor();
                    }
                    catch (Exception e)
                    {
                        if (colorRed) textList[GlobalIndex].BackColor = Color.Red;
                        else
                        {
                            textList[GlobalIndex].Enabled = false;
                            textList[GlobalIndex].BackColor = Color.Gray;
                        }
                    }
                    break;

                case ProgMode.ComboBox:
                    try
                    {
                        // The reply is taken as an item index; a non-number or an index outside
                        // the items lands in the catch, which selects item 0 and marks the box.
                        comboList[GlobalIndex].SelectedIndex = Int32.Parse(Response);
                        comboList[GlobalIndex].ResetBackColor();
                    }
                    catch (Exception e)
                    {
                        comboList[GlobalIndex].SelectedIndex = 0;
                        if (colorRed) comboList[GlobalIndex].BackColor = Color.Red;
                        else
                        {
                            comboList[GlobalIndex].Enabled = false;
                            comboList[GlobalIndex].BackColor = Color.Gray;
                        }
                    }
                    break;

                case ProgMode.Numeric:
                    try
                    {
                        // A value outside the numeric's Minimum–Maximum range throws, so a reply
                        // of 12.5 for a control capped at 10 paints it red.
                        numericList[GlobalIndex].Value = Convert.ToDecimal(Response);
                        toolTip4BitmapNumeric(numericList[GlobalIndex]);
                        numericList[GlobalIndex].ResetBackColor();
                    }
                    catch (Exception e)
                    {
                        if (colorRed) numericList[GlobalIndex].BackColor = Color.Red;
                        else
                        {
                            numericList[GlobalIndex].Enabled = false;
                            numericList[GlobalIndex].BackColor = Color.Gray;
                        }
                    }
                    break;

                case ProgMode.Toggle:
                    try
                    {
                        // Any value below 2, negative numbers included, sets Checked, with nonzero
                        // as on; 2 or more is treated as a bad reply.
                        if (Convert.ToInt32(Response) < 2)
                        {
                            toggleList[GlobalIndex].Checked = Convert.ToBoolean(Convert.ToInt32(Response));
                        }
                        else
                        {
                            
                            if (colorRed) toggleList[GlobalIndex].BackColor = Color.Red;
                            else
                            {
                                toggleList[GlobalIndex].Enabled = false;
                                toggleList[GlobalIndex].BackColor = Color.Gray;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        if (colorRed) toggleList[GlobalIndex].BackColor = Color.Red;
                        else
                        {
                            toggleList[GlobalIndex].Enabled = false;
                            toggleList[GlobalIndex].BackColor = Color.Gray;
                        }
                    }
                    break;
            }
        }


        /* 
         * Purpose: Populate a Product's values
         */
        private void populateMapValues(bool loadConfig)
        {
            // Applies every stored line to every control of all four types. When loading a config
            // file, a line containing the set command, such as "SETX=12" for "SETX=", gives "12".
            // For map replies, the reply's command part must equal the set command without "=":
            // reply "SETX=12" gives "SETX" and value "12".
            String Response = null;
            String comparedCmd = null;
            String mapResponseCmd = null;
            int i = 0;
            // Flags are cleared first and _progMode is non-None while filling, so filled values
            // are not recorded as user changes; triggeredMapProcess turns tracking on for edits
            // made afterwards.
            resetBooleanLists();
            triggeredMapProcess = true;


            for (; i < mapResponses.Count; i++)
            {
                mapResponseCmd = retrieveMapCommand(mapResponses[i]);

                _progMode = ProgMode.TextBox;
                GlobalIndex = 0;
                for (; GlobalIndex < textList.Count; GlobalIndex++)
                {   
                    comparedCmd = textCmd[GlobalIndex].Replace("=", null);
                    // Contains matches anywhere in the line, so a command that appears inside
                    // another command's text fills its control from that line too.
                    if (mapResponses[i].Contains(textCmd[GlobalIndex]) & loadConfig == true)
                    {
                        Response = filterResponse(mapResponses[i], textCmd[GlobalIndex]);
                        populateField(_progMode, Response); 
                    }
                    else if (mapResponseCmd == comparedCmd && loadConfig == false)
                    {
                        Response = filterMapResponse(mapResponses[i]);
                        populateField(_progMode, Response); 
                    }
                }

                _progMode = ProgMode.Numeric;
                GlobalIndex = 0;
                for (; GlobalIndex < numericList.Count; GlobalIndex++)
                {  
                    comparedCmd = numericCmd[GlobalIndex].Replace("=", null);
                    if (mapResponses[i].Contains(numericCmd[GlobalIndex]) & loadConfig == true)
                    {
                        Response = filterResponse(mapResponses[i], numericCmd[GlobalIndex]);
                        populateField(_progMode, Response);
                    }
                    else if (mapResponseCmd == comparedCmd && loadConfig == false)
                    {
                        Response = filterMapResponse(mapResponses[i]);
                        populateField(_progMode, Response);
                    }
                }

                _progMode = ProgMode.ComboBox;
                GlobalIndex = 0;
                for (; GlobalIndex < comboList.Count; GlobalIndex++)
                {  
                    comparedCmd = comboCmd[GlobalIndex].Replace("=", null);
                    if (mapResponses[i].Contains(comboCmd[GlobalIndex]) & loadConfig == true)
                    {
                        Response = filterResponse(mapResponses[i], comboCmd[GlobalIndex]);
                        populateField(_progMode, Response);
                    }
                    else if (mapResponseCmd == comparedCmd && loadConfig == false)
                    {
                        Response = filterMapResponse(mapResponses[i]);
                        populateField(_progMode, Response);
                    }
                }

                _progMode = ProgMode.Toggle;
                GlobalIndex = 0;
                for (; GlobalIndex < toggleList.Count; GlobalIndex++)
                {  
                    comparedCmd = toggleCmd[GlobalIndex].Replace("=", null);
                    if (mapResponses[i].Contains(toggleCmd[GlobalIndex]) & loadConfig == true)
                    {
                        Response = filterResponse(mapResponses[i], toggleCmd[GlobalIndex]);
                        populateField(_progMode, Response);
                    }
                    else if (mapResponseCmd == comparedCmd && loadConfig == false)
                    {
                        Response = filterMapResponse(mapResponses[i]);
                        populateField(_progMode, Response);
                    }
                }
            }
            // The fill runs on the UI thread, from the timer tick or the config load; shared state
            // is reset and the consumed lines cleared before the buttons are enabled again.
            _progMode = ProgMode.None;
            GlobalIndex = 0;

            mapResponses.Clear();

            if (loadConfig == true)
            {
                rtbDisplay.SelectionColor = Color.DarkBlue;
                rtbDisplay.AppendText("\nFinished reading in Config File values!\n\n");
            }
            else
            {
                rtbDisplay.SelectionColor = Color.DarkBlue;
                rtbDisplay.AppendText("\n\nFinished reading in MAP values!\n\n");
            }
            buttonEnable(true);
        }

        /*
         * Purpose: Filters the UI control Response
         */
        private String filterResponse(String Response, String command)
        {

            // Removes the command text, cuts at the first "\r" and trims: "SETX=12\r\n" with
            // command "SETX=" gives "12". After the first cut no "\r" remains, so the loop body
            // runs at most once.
            String trimmedResponse = Response.Replace(command, null);
            while (trimmedResponse.IndexOf("\r") != -1)
            {
                trimmedResponse = trimmedResponse.Substring(0, trimmedResponse.IndexOf("\r"));
            }

            trimmedResponse = trimmedResponse.Trim();

            return trimmedResponse;
        }

        /*
         * Purpose: Filters the UI control Response
         */
        private String filterMapResponse(String mapResponse)
        {
            // After cutting at "\r" and trimming, the value is what follows the first ": ", else
            // the first "=", else the whole line: "SETX=12" gives "12". A separator at position 0
            // is not used.
            String trimmedResponse = mapResponse;

            while (trimmedResponse.IndexOf("\r") != -1)
            {
                trimmedResponse = trimmedResponse.Substring(0, trimmedResponse.IndexOf("\r"));
            }

            trimmedResponse = trimmedResponse.Trim();

            int a = trimmedResponse.IndexOf(": ");
            if (a > 0)
            {
                return trimmedResponse.Substring(a + 2);
            }
            a = trimmedResponse.IndexOf("=");
            if (a > 0)
            {
                return trimmedResponse.Substring(a + 1);
            }
            return trimmedResponse;

        }

        private String retrieveMapCommand(String mapResponse)
        {
            // The command part ends at the first space, else at the first ": ", else at the first
            // "=": "SETX=12" and "SETX 12" both give "SETX".
            String trimmedResponse = mapResponse;

            while (trimmedResponse.IndexOf("\r") != -1)
            {
                trimmedResponse = trimmedResponse.Substring(0, trimmedResponse.IndexOf("\r"));
            }

            trimmedResponse = trimmedResponse.Trim();

            int a = trimmedResponse.IndexOf(" ");
            if (a > 0)
            {
                return trimmedResponse.Substring(0, a);
            }
            a = trimmedResponse.IndexOf(": ");
            if (a > 0)
            {
                return trimmedResponse.Substring(0, a);
            }
            a = trimmedResponse.IndexOf("=");
            if (a > 0)
            {
                return trimmedResponse.Substring(0, a);
            }
            return trimmedResponse;

        }


        private void sendCommandWithoutValidation(Boolean writeToFile)
        {
            // Sends set commands without waiting for replies, either to the device or, when
            // writeToFile is true, to configWriteFile; writeCmd adds a 200 ms pause after each
            // device write.
            List<String> command = new List<String>();
            List<Boolean> isChanged = new List<Boolean>();

            buttonEnable(false);


            // With programAll every control is sent; otherwise only controls whose flag was set by
            // a user edit.
            if (programAll)
            {
                setBooleanLists();
            }

            for (int i = 0; i < 12; i++)
            {
                rtbDisplay.AppendText("\n");
            }

            if (writeToFile == false)
            {
                rtbDisplay.SelectionColor = Color.DarkBlue;
                rtbDisplay.AppendText("Programming in process, please wait!\n\n");
            }

            // GetNames(ProgMode) has five names, so the bound is 4 and i runs through TextBox,
            // ComboBox, Numeric and Toggle, leaving out None.
            for (int i = 0; i < (System.Enum.GetNames(typeof(ProgMode)).Length) - 1; i++)
            {
                GlobalIndex = 0;
                _progMode = (ProgMode)i;
                switch (_progMode)
                {
                    case ProgMode.TextBox:
                        command = textCmd;
                        isChanged = isTextChanged;
                        break;

                    case ProgMode.ComboBox:
                        command = comboCmd;
                        isChanged = isComboChanged;
                        break;

                    case ProgMode.Numeric:
                        command = numericCmd;
                        isChanged = isNumericChanged;
                        break;

                    case ProgMode.Toggle:
                        command = toggleCmd;
                        isChanged = isToggleChanged;
                        break;
                }

                // terminate, set when the form closes, ends the pass early.
                while (GlobalIndex < command.Count && terminate == false)
                {
                    // A file save writes every control regardless of flags.
                    if (isChanged[GlobalIndex] || writeToFile)
                    {
                        // The value is appended directly to the command, so the command text
                        // carries its own separator: "SETX=" and "12.50" send "SETX=12.50".
                        writeCmd(writeToFile, command[GlobalIndex] + extractValue((int)_progMode));
                        highlightElement(_progMode, true);
                        rtbDisplay.AppendText("Sent: " + command[GlobalIndex] + extractValue((int)_progMode) + "\n");
                    }

                    GlobalIndex++;
                }
            }

            GlobalIndex = 0;
            _progMode = ProgMode.None;
            buttonEnable(true);
            // Flags are cleared after sending, so only later edits are sent again when programAll
            // is off.
            resetBooleanLists();

            if (writeToFile == false)
            {
                rtbDisplay.SelectionColor = Color.DarkBlue;
                rtbDisplay.AppendText("\nFinished Programming!\n");
            }
        }
        #endregion

        #region ComTransmissionMethods
        private void comm_cmdEvent(CommunicationManager comm, EventArgs cmdEventArgs)
        {
            // While suspended, no device line is displayed, parsed or stored.
            if (suspendEvent == true)
            {
                //do nothing
            }
            else
            {
                String lastCmd = null;
                String currentCommand = null;
                String receivedValue = null;
                lastCmd = comm.LastCmd;
                // The current control's set command is stripped from the reply, so "SETX=12"
                // becomes "12".
                currentCommand = switchCommand(_progMode);
                rtbDisplay.AppendText(" " + lastCmd);
                //Executes when value is being read
                if (_commsMode == CommsMode.Reading && lastCmd.Any(char.IsDigit) && !Char.IsControl(lastCmd[0]) && !lastCmd.StartsWith("COMMS: ") && (lastCmd.Contains("Operation Mode ") == false))
                {
                    rtbDisplay.AppendText("Received: " + lastCmd + "\n");
                    lastCmd = lastCmd.Replace(currentCommand, null);

                    while (lastCmd.IndexOf("\r") != -1)
                    {
                        lastCmd = lastCmd.Substring(0, lastCmd.IndexOf("\r"));
                    }

                    lastCmd = lastCmd.Trim();

                    // A read fills the control; while programming, the control keeps its value and
                    // is compared with the echoed one.
                    if (_validationMode == ValidationMode.None)
                    {
                        populateField(_progMode, lastCmd);
                    }

                    // During a read this is null, since _validationMode is None.
                    receivedValue = extractValue((int)_validationMode);


                    if (_validationMode == ValidationMode.Numeric)
                    {
                        // Leading zeros are dropped before comparing: "0012.50" becomes "12.50"
                        // and "000" becomes "0".
                        lastCmd = lastCmd.TrimStart('0');
                        if (lastCmd == "")
                        {
                            lastCmd = "0";
                        }
                    }

                    // && binds before ||: a read accepts any qualifying reply, while programming
                    // accepts only a reply equal to the control's value. Acceptance returns to
                    // Programming and moves GlobalIndex, which lets sendCommand send the next
                    // request; a mismatch leaves Reading, so the spin count runs out and the
                    // request is repeated.
                    if (_validationMode == ValidationMode.None && _progMode != ProgMode.None || _validationMode != ValidationMode.None && lastCmd == receivedValue)
                    {
                        _commsMode = CommsMode.Programming;
                        GlobalIndex++;
                        rtbDisplay.AppendText("\n");
                    }
                }
                else if (mapCommand != "" && lastCmd.Any(char.IsDigit) && !Char.IsControl(lastCmd[0]))
                {
                    mapResponses.Add(lastCmd);
                    // Buttons stay disabled while replies keep arriving and come back at the end
                    // of populateMapValues.
                    buttonEnable(false);
                    mapTimer.Stop();
                    mapTimer.Start();
                }

            }
        }
        #endregion

        #region DeviceMethods

        private void readProductValues()
        {
            // Stale received bytes are cleared, and Programming lets the worker send its first ask
            // right away.
            Array.Clear(comm.receiveBuffer, 0, comm.receiveBuffer.Length);
            terminate = false;
            GlobalIndex = 0;
            _commsMode = CommsMode.Programming;
            _validationMode = ValidationMode.None;

            buttonEnable(false);

            // A previous read thread is joined on the UI thread before its slot is replaced, so a
            // new read waits for the old one to finish.
            if (triggeredReadProcess)
            {                
                threadArray[0].Join();  
                
            }

            progressSpinner.Visible = true;
            ThreadStart myThreadDelegate = new ThreadStart(processReadCommand);
            threadArray[0] = new Thread(myThreadDelegate);
            threadArray[0].Start();
            // Set after the start, so the next read or the form closing knows slot 0 holds a
            // thread.
            triggeredReadProcess = true;

        }

        private void resetBooleanLists()
        {
            // The flag lists start empty, so the first call appends one false per control; later
            // calls reset the flags in place.
            if (isTextChanged.Count < textList.Count)
            {
                for (int i = 0; i < textList.Count; i++)
                {
                    isTextChanged.Add(false);
                }
            }
            else
            {
                for (int i = 0; i < textList.Count; i++)
                {
                    isTextChanged[i] = false;
                }
            }

            if (isComboChanged.Count < comboList.Count)
            {
                for (int i = 0; i < comboList.Count; i++)
                {
                    isComboChanged.Add(false);
                }
            }
            else
            {
                for (int i = 0; i < comboList.Count; i++)
                {
                    isComboChanged[i] = false;
                }
            }

            if (isNumericChanged.Count < numericList.Count)
            {
                for (int i = 0; i < numericList.Count; i++)
                {
                    isNumericChanged.Add(false);
                }
            }
            else
            {
                for (int i = 0; i < numericList.Count; i++)
                {
                    isNumericChanged[i] = false;
                }
            }

            if (isToggleChanged.Count < toggleList.Count)
            {
                for (int i = 0; i < toggleList.Count; i++)
                {
                    isToggleChanged.Add(false);
                }
            }
            else
            {
                for (int i = 0; i < toggleList.Count; i++)
                {
                    isToggleChanged[i] = false;
                }
            }
        }

        private void setBooleanLists()
        {
            // Marks every control as changed; the flag lists must already be sized by
            // resetBooleanLists, or the indexer throws.
            for (int i = 0; i < textList.Count; i++)
            {
                isTextChanged[i] = true;
            }

            for (int i = 0; i < comboList.Count; i++)
            {
                isComboChanged[i] = true;
            }

            for (int i = 0; i < numericList.Count; i++)
            {
                isNumericChanged[i] = true;
            }

            for (int i = 0; i < toggleList.Count; i++)
            {
                isToggleChanged[i] = true;
            }
        }

        private void processReadCommand()
        {
            // Runs on the read worker: one sendCommand pass per control type, with GlobalIndex
            // reset before each pass.
            for (int i = 0; i < (System.Enum.GetNames(typeof(ProgMode)).Length) - 1; i++)
            {
                GlobalIndex = 0;
                sendCommand(i);
            }

            resetBooleanLists();
            _commsMode = CommsMode.None;
            _progMode = ProgMode.None;
            _validationMode = ValidationMode.None;

            // emptyResponse holds only the last pass's result, so pages are flagged unless that
            // pass had a timeout.
            if (emptyResponse == false)
            {
                validateButton();
            }

            // After a stop for lack of response, sendCommand has already hidden the spinner and
            // re-enabled Read, so this completion work is skipped.
            if (terminate == false)
            {
                if (rtbDisplay.InvokeRequired)
                {
                    rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.AppendText("\nFinished reading the settings!\n\n")));
                    rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.Find("Finished reading the settings!")));
                    rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.SelectionColor = Color.DarkBlue));
                }

                buttonEnable(true);

                if (progressSpinner.InvokeRequired)
                {
                    progressSpinner.BeginInvoke(new Action(() => progressSpinner.Visible = false));
                }
            }
        }

        private void processValidateCommand()
        {
            // Runs on the program worker; each pass sets _validationMode to the pass's type, so
            // sendCommand writes changed values and waits for the device to echo them.
            if (programAll)
            {
                setBooleanLists();
            }

            for (int i = 0; i < (System.Enum.GetNames(typeof(ProgMode)).Length) - 1; i++)
            {
                GlobalIndex = 0;
                _validationMode = (ValidationMode)i;
                sendCommand(i);
            }

            resetBooleanLists();
            _commsMode = CommsMode.None;
            _progMode = ProgMode.None;
            _validationMode = ValidationMode.None;
              
            if (emptyResponse == false)
            {
                validateButton();
            }
            
            if (terminate == false)
            {
                // The optional config command is sent after all values, then the worker sleeps
                // postWaitTime; with PostWaitTime 5000 the completion message appears 5 s later.
                if (configCommand != "" && configCommand != null)
                {
                    writeCmd(false, configCommand);
                    Thread.Sleep(postWaitTime);
                }
                if (rtbDisplay.InvokeRequired)
                {
                    rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.AppendText("\nFinished programming!\n")));
                    rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.Find("Finished programming!")));
                    rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.SelectionColor = Color.DarkBlue));
                }

                buttonEnable(true);

                if (progressSpinner.InvokeRequired)
                {
                    progressSpinner.BeginInvoke(new Action(() => progressSpinner.Visible = false));
                }
            }
        }

        /*
         * Purpose: Getting the value from a control and then sending it to the device
        */
        private void sendCommand(int currentProgMode)
        {
            // Waiting is a busy loop: spinCount counts loop turns with no sleep, and 100000 turns
            // is the timeout, so its length in time depends on CPU speed.
            int spinCount = 0;
            int retryCount = 0;
            bool stopProcessTrigger = false;
            bool sendRequest = true;
            String previousCommand = null;
            emptyResponse = false;

            List<String> command = new List<String>();
            List<String> askCommand = new List<String>();
            List<Boolean> isChanged = new List<Boolean>();

            // _progMode is shared with comm_cmdEvent, which uses it to parse replies for this
            // pass.
            _progMode = (ProgMode)currentProgMode;
            switch (_progMode)
            {
                case ProgMode.TextBox:
                    askCommand = textAsk;
                    command = textCmd;
                    isChanged = isTextChanged;
                    break;

                case ProgMode.ComboBox:
                    askCommand = comboAsk;
                    command = comboCmd;
                    isChanged = isComboChanged;
                    break;

                case ProgMode.Numeric:
                    askCommand = numericAsk;
                    command = numericCmd;
                    isChanged = isNumericChanged;
                    break;

                case ProgMode.Toggle:
                    askCommand = toggleAsk;
                    command = toggleCmd;
                    isChanged = isToggleChanged;
                    break;
            }

            // The loop ends when comm_cmdEvent or a give-up has moved GlobalIndex past the last
            // control, or when terminate is set.
            while (GlobalIndex < askCommand.Count && terminate == false)
            {
                if (_commsMode == CommsMode.Programming)
                {
                    spinCount = 0;

                    //Write the command and its value to the device
                    if (_validationMode != ValidationMode.None)
                    {
                        // While programming, only changed controls get their value written;
                        // unchanged ones are skipped without sending an ask.
                        if (isChanged[GlobalIndex] == true)
                        {
                            sendRequest = true;

                            writeCmd(false, command[GlobalIndex] + extractValue((int)_progMode));

                            // After the set command, the worker waits 300 ms, then clears the
                            // control's highlight.
                            System.Threading.Thread.Sleep(300);
                            highlightElement(_progMode, true);
                        }
                        else
                        {
                            sendRequest = false;
                            GlobalIndex++;
                        }
                    }

                    if (sendRequest == true)
                    {
                        _commsMode = CommsMode.Reading;

                        // Retries are counted per ask command, so the count restarts only when the
                        // command differs from the previous one.
                        if (previousCommand != askCommand[GlobalIndex])
                        {
                            retryCount = 0;
                            stopProcessTrigger = false;
                        }

                        // The ask text is copied to a local, so the queued display calls use the
                        // command as it was when queued, even if GlobalIndex has moved on.
                        String sentCommand = askCommand[GlobalIndex];
                        // "Sent:" is logged only on the first try of a command, not on retries.
                        if (rtbDisplay.InvokeRequired && retryCount == 0)
                        {
                            rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.AppendText("Sent: " + sentCommand + "\n")));
                            rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.Find(sentCommand)));
                            rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.SelectionColor = Color.DarkBlue));
                        }

                        previousCommand = askCommand[GlobalIndex];
                        // Switching to Reading before the write means a reply can be accepted as
                        // soon as it arrives.
                        writeCmd(false, askCommand[GlobalIndex]);
                    }
                }
                
                spinCount++;
                //If there is no response from the device
                if (spinCount > 100000)
                {
                   
                    // Set on any timeout, even when a later retry succeeds.
                    emptyResponse = true;
                    //When no validation, just program all
                    if (_validationMode == ValidationMode.None)
                    {
                        // Without validation (Read), an element is retried with a 300 ms pause
                        // between tries. When retryCount reaches 10 the next timeout stops the
                        // whole read and reports that the device is not responding.
                        if (stopProcessTrigger == false)
                        {
                            spinCount = 0;
                            _commsMode = CommsMode.Programming;
                            //Terminate after ten attempts
                            if (retryCount == 10)
                            {
                                // Trace: timeouts 1 to 10 each resend the ask and raise retryCount
                                // to 10; timeout 11 sets the trigger, resets and resends once
                                // more; timeout 12 stops the read. That is 12 requests in all.
                                stopProcessTrigger = true;
                                retryCount = 0;
                            }

                            System.Threading.Thread.Sleep(300);
                            retryCount += 1;
                        }
                        else
                        {
                            highlightElement(_progMode, false);
                            // Setting terminate ends this loop and makes the remaining passes in
                            // processReadCommand exit at once.
                            terminate = true;
                            MessageBox.Show("Check if " + cboPortName + " connected to device and the device is Power ON!", "No response", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            if (progressSpinner.InvokeRequired)
                            {
                                progressSpinner.BeginInvoke(new Action(() => progressSpinner.Visible = false));
                            }

                            if (buttonRead.InvokeRequired)
                            {
                                // Only Read is re-enabled here; the other buttons stay disabled.
                                buttonRead.BeginInvoke(new Action(() => buttonRead.Enabled = true));
                            }
                        }
                    }
                    //If there is validtion, program all and validate each parameter using their ask command
                    else
                    {
                        // With validation (Program), an element is retried only until retryCount
                        // reaches 3. The next timeout marks the element, logs it and moves on to
                        // the next one instead of stopping.
                        if (stopProcessTrigger == false)
                        {
                            spinCount = 0;
                            System.Threading.Thread.Sleep(300);
                            _commsMode = CommsMode.Programming;
                            // Trace: timeouts 1 to 3 resend, timeout 4 sets the trigger and
                            // resends, timeout 5 gives up on the element, so it is tried five
                            // times. Each resend also rewrites the value, since the element is
                            // still marked changed.
                            if (retryCount == 3)
                            {
                                stopProcessTrigger = true;
                                retryCount = 0;
                            }
                            retryCount += 1;
                        }
                        //No Response and Move onto next
                        else
                        {
                            // The unanswered element stays yellow, which validateButton later
                            // reports.
                            highlightElement(_progMode, false);
                            if (rtbDisplay.InvokeRequired)
                            {
                                rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.AppendText(askCommand[GlobalIndex] + " had no response \n\n")));
                                rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.Find(askCommand[GlobalIndex])));
                                rtbDisplay.BeginInvoke(new Action(() => rtbDisplay.SelectionColor = Color.OrangeRed));
                            }
                            System.Threading.Thread.Sleep(200);
                            // Moving on without a reply: state returns to Programming and the
                            // index moves, so the next ask differs from previousCommand and its
                            // retry count starts fresh.
                            _commsMode = CommsMode.Programming;
                            GlobalIndex++;
                        }
                    }
                }
            }
        }

        private bool openPort()
        {
            // On success the display reads "<port>  Connected" and "Product: ", which loadXML
            // completes; on failure the form closes and Load does nothing more.
            comm.PortName = cboPortName;
            if (comm.OpenPort())
            {
                rtbDisplay.AppendText(cboPortName);
                rtbDisplay.AppendText("  Connected\n");
                rtbDisplay.AppendText("Product: ");
                return true;
            }
            else
            {
                msg.load("Could not connect to the port specified!", "", false);
                Close();
                return false;
            }
        }

        /*
         * Purpose: Send out all values to the device
         */
        private void programParameters()
        {

            // The program worker uses threadArray slot 1; the previous program thread is joined
            // before the slot is replaced.
            Array.Clear(comm.receiveBuffer, 0, comm.receiveBuffer.Length);
            terminate = false;
            GlobalIndex = 0;
            _commsMode = CommsMode.Programming;

            rtbDisplay.Clear();
            rtbDisplay.AppendText("Programming in progress, please wait!");
            rtbDisplay.Find("Programming in progress, please wait!");
            rtbDisplay.SelectionColor = Color.DarkBlue;

            buttonEnable(false);

            if (triggeredProgramProcess)
            {
                threadArray[1].Join();
            }
            progressSpinner.Visible = true;
            ThreadStart myThreadDelegate = new ThreadStart(processValidateCommand);
            threadArray[1] = new Thread(myThreadDelegate);
            threadArray[1].Start();
            triggeredProgramProcess = true;
        }

        private void writeCmd(bool writeToFile, String cmd)
        {
            // A "\r" ends each command sent to the device, and every device write is followed by a
            // 200 ms pause.
            cmd = cmd + ("\r");

            if (writeToFile == false)
            {
                comm.WriteData(cmd);

                Thread.Sleep(200);
            }
            else
            {
                // For a file, the "\r" just added is cut off again and the command written as a
                // line; an empty command gives a = 0, so nothing is written.
                int a = cmd.IndexOf("\r");
                if (a > 0)
                {
                    cmd = cmd.Substring(0, a);
                    configWriteFile.WriteLine(cmd);
                }

            }
        }


        private void initializeProduct()
        {
            // Flushes the port before any command is sent.
            comm.Flush();
        }

        private void programShutDown()
        {
            // Closes this form, then the owner form, which ends the program.
            Close();
            _owner.Close();
        }

        private void saveConfig()
        {
            // Cancelling leaves FileName empty, and then nothing is written.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "Configuration File Save Selector";
            dialog.InitialDirectory = @"c:\";
            dialog.Filter = "Text File|*.txt|Galritro Simple Text File|*.sst";

            dialog.ShowDialog();
            if (dialog.FileName != "")
            {

                configWriteFile = new System.IO.StreamWriter(dialog.FileName);
                // The header line holds the product name, which loadConfig looks for before it
                // accepts a file; comment lines start with ";".
                configWriteFile.WriteLine(";Galritro " + cboProductName);
                configWriteFile.WriteLine(";File Created " + DateTime.Now);

                // Writes every control's set command and value, one per line, for example
                // "SETX=12.50".
                sendCommandWithoutValidation(true);

                configWriteFile.Close();

                if (System.IO.File.Exists(dialog.FileName))
                {
                    rtbDisplay.SelectionFont = new System.Drawing.Font(rtbDisplay.SelectionFont, FontStyle.Bold);
                    rtbDisplay.SelectionColor = System.Drawing.Color.Green;
                    rtbDisplay.AppendText("\nFile Write Success\r");
                }
            }


        }

        private void loadConfig()
        {
            // Both filter entries are the same; FilterIndex 2 selects the second.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Configuration File Load Selector";
            dialog.InitialDirectory = @"c:\";
            dialog.Filter = "All files (*.*)|*.*|All files (*.*)|*.*";
            dialog.FilterIndex = 2;
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                String fileName = dialog.FileName;
                String fileLine;
                Boolean correctFormatFlag = false;
                int i = 0;
                mapResponses.Clear();

                if (System.IO.File.Exists(fileName))
                {
                    System.IO.StreamReader sr = null;
                    try
                    {
                        
                        sr = new System.IO.StreamReader(fileName);

                        // At most 202 lines are kept: the line is stored before i is tested, and i
                        // ends above 200 once 201 lines have been read, which is when "Config File
                        // Too Long!" is shown.
                        while ((fileLine = sr.ReadLine()) != null)
                        {
                            //This condition is here for validation
                            if (fileLine.Contains(cboProductName))
                            {
                                correctFormatFlag = true;
                            }
                            mapResponses.Add(fileLine);

                            if (i > 200) { break; }
                            i++;
                        }
                    }
                    finally
                    {
                        // Runs in finally, so values read before a read error are still applied,
                        // and the reader is closed afterwards.
                        if (correctFormatFlag == true)
                        {
                            populateMapValues(true);
                        }

                        if (sr != null) sr.Close();
                    }

                    rtbDisplay.SelectionFont = new System.Drawing.Font(rtbDisplay.SelectionFont, FontStyle.Bold);

                    if (correctFormatFlag)
                    {
                        rtbDisplay.SelectionColor = System.Drawing.Color.Green;
                        rtbDisplay.AppendText("File Load Success\r");

                        if (i > 200)
                        {
                            rtbDisplay.SelectionColor = System.Drawing.Color.Red;
                            rtbDisplay.AppendText("Config File Too Long!\r");
                        }

                        // A successful load enables Program, Save and Load.
                        buttonProgram.Enabled = true;
                        buttonSaveConfig.Enabled = true;
                        buttonLoadConfig.Enabled = true;

                    }
                    else
                    {
                        rtbDisplay.SelectionColor = System.Drawing.Color.Red;
                        rtbDisplay.AppendText("Invalid Config File\r");
                    }

                    rtbDisplay.ScrollToCaret();
                }

            }
        }


         private void buttonEnable(bool enabled)
        {
            // Callable from any thread; off the UI thread each change is queued with BeginInvoke
            // instead of waiting.
            if (buttonProgram.InvokeRequired)
            {
                buttonProgram.BeginInvoke(new Action(() => buttonProgram.Enabled = enabled));
            }
            else
            {
                buttonProgram.Enabled = enabled;
            }

            if (buttonRead.InvokeRequired)
            {
                buttonRead.BeginInvoke(new Action(() => buttonRead.Enabled = enabled));
            }
            else
            {
                buttonRead.Enabled = enabled;
            }

            if (buttonSaveConfig.InvokeRequired)
            {
                buttonSaveConfig.BeginInvoke(new Action(() => buttonSaveConfig.Enabled = enabled));
            }
            else
            {
                buttonSaveConfig.Enabled = enabled;
            }

            if (buttonLoadConfig.InvokeRequired)
            {
                buttonLoadConfig.BeginInvoke(new Action(() => buttonLoadConfig.Enabled = enabled));
            }
            else
            {
                buttonLoadConfig.Enabled = enabled;
            }            
        }
        #endregion

        #region GeneralUIMethods

        private void SecondPageFormClosing(Object sender, FormClosingEventArgs e)
        {
            try
            {
                // terminate makes the worker loops stop at their next check.
                terminate = true;
                progressSpinner.Dispose();
                GalritroLogo.Dispose();
                saveIcon.Dispose();
                configProgram.Dispose();

                //Unsubscribe from events
                comm.cmdEvent -= new CommunicationManager.processCmdHandler(comm_cmdEvent);
                for (int i = 0; i < textList.Count; i++)
                {
                    textList[i].TextChanged -= new System.EventHandler(MyTextBlock_TextChanged);
                }

                for (int i = 0; i < comboList.Count; i++)
                {
                    comboList[i].SelectedIndexChanged -= new System.EventHandler(MyComboBox_SelectedIndexChanged);
                }

                for (int i = 0; i < numericList.Count; i++)
                {
                    numericList[i].TextChanged -= new System.EventHandler(MyNumeric_TextChanged);
                }

                for (int i = 0; i < toggleList.Count; i++)
                {
                    toggleList[i].CheckedChanged -= new System.EventHandler(MyToggleBox_CheckedChanged);
                }

                if (triggeredReadProcess || triggeredMapProcess)
                {
                    if (triggeredReadProcess)
                    {
                        // The read worker is joined on the UI thread, so closing waits for it to
                        // finish.
                        threadArray[0].Join();
                    }

                    if (triggeredProgramProcess)
                    {
                        // The worker may be waiting in Invoke for this thread, so messages keep
                        // being handled while it finishes.
                        while (!threadArray[1].Join(10))
                            Application.DoEvents();
                    }
                }
                // The port is closed only after the joins above.
                comm.ClosePort();
                comm.IsConnected = false;
            }
            catch (Exception exc)
            {
                // Any exception during cleanup is shown, and the form still closes.
                MessageBox.Show("Exc: " + exc.Message);
            }

        }

        /*
         * Send the specified values to the device
         */
        private void ButtonProgramClick(Object sender, EventArgs e)
        {
            // Without map support, programming runs on a worker and checks each value; with map
            // support, replies are suppressed and commands are sent on the UI thread without
            // waiting.
            rtbDisplay.Clear();

            if (mapCommand == "")
            {
                programParameters();
            }
            else
            {
                suspendEvent = true;
                sendCommandWithoutValidation(false);
            }

        }

        /*
         * Purpose: Read values from the device
         */
        private void ButtonReadClick(Object sender, EventArgs e)
        {
            rtbDisplay.Clear();
            // A map command without "MAP", including "", is written once and then cleared, so
            // reads from then on ask for each control; with "" only the "\r" terminator is sent.
            if (mapCommand.IndexOf("MAP") == -1)
            {
                writeCmd(false, mapCommand);
                mapCommand = "";

                readProductValues();

            }
            else
            {
                // Replies are re-enabled and the map command is sent; the lines that come back go
                // to the map branch of comm_cmdEvent and are applied when mapTimer fires.
                suspendEvent = false;
                writeCmd(false, mapCommand);
            }
        }
        /*
         * Purpose: Redirect to the Galritro website
         */
        private void GalritroLogoClick(Object sender, EventArgs e)
        {
            // Opens the fixed site address through openAddress.
            openAddress("http://www.vendor.example/");
        }

        /*
         * Purpose: Auto-scroll whenever the display gets updated
         */
        private void RtbDisplayTextChanged(Object sender, EventArgs e)
        {
            // Moving the caret to the end makes each append scroll into view.
            rtbDisplay.SelectionStart = rtbDisplay.Text.Length;
            rtbDisplay.ScrollToCaret();
        }

        /*
         * Purpose: View the Config Program window
         */
        private void ConfigProgramClick(Object sender, EventArgs e)
        {
            // ShowDialog blocks this form until the dialog closes.
            ConfigProgram myConfigProgram = new ConfigProgram(this);
            myConfigProgram.ShowDialog();
        }

        private void MapTimerTick(object sender, EventArgs e)
        {
            // Stopped first, so each burst of map lines is applied once.
            mapTimer.Stop();
            populateMapValues(false);
        }

        private void ButtonSaveConfigClick(Object sender, EventArgs e)
        {
            // Saving needs no device replies, so this runs entirely on the UI thread.
            saveConfig();

        }

        /*
         * Purpose: Load up the Config File
         */
        private void ButtonLoadConfigClick(Object sender, EventArgs e)
        {
            // After a load, every control is marked changed so the next Program sends all loaded
            // values; the flag lists must already be sized by a map fill or read.
            loadConfig();
            setBooleanLists();
        }


        private void show(String cmd)
        {
            MessageBox.Show(cmd);
        }

        private void label_Click(Object sender, EventArgs e)
        {
            // A label whose text contains "http:" opens the site; any other clickable label, the
            // help one, opens the manuals address with pdfHelpAddress appended directly after it.
            MetroLabel clicked = sender as MetroLabel;

            if(clicked.Text.IndexOf("http:") > -1)
            openAddress("http://www.vendor.example/");
            else 
            openAddress("http://www.vendor.example/media/manuals" + pdfHelpAddress);

        }

        /// <summary>
        /// Mono's shell execute cannot open an address here, so under Mono xdg-open is started
        /// with it.
        /// </summary>
        private void openAddress(String address)
        {
            // Type.GetType("Mono.Runtime") returns a type only when running under Mono, which
            // picks the xdg-open branch.
            if (Type.GetType("Mono.Runtime") != null)
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdg-open", address) { UseShellExecute = false });
            else
                System.Diagnostics.Process.Start(address);
        }

        /*
         * How the numerics look like in the Digital Output Card / Analog Output Card
         */
        private void toolTip4BitmapNumeric(NumericUpDown myNumeric)
        {
            // Only numerics whose Name contains "bitmap", in any case, get a per-channel On/Off
            // tooltip; the value is truncated to an integer first.
            String tempString = myNumeric.Name;
            if (tempString.ToLower().IndexOf("bitmap") != -1)
            {
                String tempBinString;
                if (tempString.ToLower().IndexOf("analog") != -1)
                {
                    tempString = "Analog BitMap  [";
                    // Adding 16 forces at least five binary digits, so indexes 4 down to 1 are
                    // bits 0 to 3 as channels 1 to 4. Value 5 gives 21 = "10101": 1:On 2:Off 3:On
                    // 4:Off.
                    tempBinString = Convert.ToString(((Int32)myNumeric.Value) + 16, 2);
                    for (int i = 4, a = 1; a <= 4; a++, i--)
                    {
                        if (tempBinString[i] == '1')
                        {
                            tempString = tempString + String.Format("{0}:On ", a);
                        }
                        else
                        {
                            tempString = tempString + String.Format("{0}:Off ", a);
                        }
                    }
                    toolTip.SetToolTip(myNumeric, tempString + "]");
                }
                else if (tempString.ToLower().IndexOf("digital") != -1)
                {
                    tempString = "Digital Bitmap [";
                    // Adding 256 forces nine binary digits, so index 8 is bit 0 (channel 1) and
                    // index 1 is bit 7 (channel 8). Value 3 gives 259 = "100000011": channels 1
                    // and 2 On, 3 to 8 Off.
                    tempBinString = Convert.ToString(((Int32)myNumeric.Value) + 256, 2);
                    for (int i = 1, a = 8; a >= 1; i++, a--)
                    {
                        if (tempBinString[a] == '1')
                        {
                            tempString = tempString + String.Format(" {0}:On ", i);
                        }
                        else
                        {
                            tempString = tempString + String.Format(" {0}:Off ", i);
                        }
                    }
                    toolTip.SetToolTip(myNumeric, tempString + "]");

                }
            }
        }
        #endregion

        /// <summary>
        /// Reading while a reply is awaited, Programming while sendCommand may write, None when no
        /// device exchange is running.
        /// </summary>
        private enum CommsMode
        {
            Reading = 0,
            Programming = 1,
            None = 2
        }

        /// <summary>
        /// Values 0–3 match the (ProgMode)i casts and extractValue's int cases; None must stay
        /// last, since the loops run to the name count minus one.
        /// </summary>
        private enum ProgMode
        {
            TextBox = 0,
            ComboBox = 1,
            Numeric = 2,
            Toggle = 3,
            None = 4
        }

        /// <summary>
        /// Mirrors ProgMode's values, so either enum cast to int selects the same control list in
        /// extractValue.
        /// </summary>
        private enum ValidationMode
        {
            TextBox = 0,
            ComboBox = 1,
            Numeric = 2,
            Toggle = 3,
            None = 4
        }
    }
}
