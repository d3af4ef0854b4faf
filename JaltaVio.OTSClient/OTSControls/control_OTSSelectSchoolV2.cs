/*
 * Builds a searchable school picker grouped by initial letter, with all shared state held in
 * static fields of UnifiedVersionAppData. LoadSchoolList groups schools through
 * GetSpellCodesDicForSchoolModel and adds one panel per letter to flowLayoutPanel1. When letters
 * are shown, it also adds one round letter button per group to spellCodeListPanel, and clicking
 * one scrolls to that group. Typing stamps lastTextChangeTime and starts tim_Search, which runs
 * SearchSchool once the text has been still for over 100 ms; Enter searches at once. Clicking a
 * school moves the single "selectedSchoolCB" check mark, stores the match in selectedSchool and
 * raises UXEvent. vScrollBar1 sits over the panel's right edge and is kept in step with the
 * panel's own scroll position.
 */
using System.Linq;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion;
using JaltaVio.OTSClient.OTSControls.Common;
using JaltaVio.OTSClient.Properties;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSControls
{
    public partial class control_OTSSelectSchoolV2 : UserControl
    {
        /// <summary>
        /// The default Size is 0×0, so without a height nothing is resized. Only a height smaller
        /// than the control's 410 shrinks the list, side bar and scroll bar, e.g. 300 gives
        /// floor(300 × 0.87) = 261.
        /// </summary>
        public control_OTSSelectSchoolV2(Size outSize = new Size())
        {
            InitializeComponent();
            if (outSize.Height > 0)
            {
                if (outSize.Height < Height)
                {
                    int tm = (Math.Floor(outSize.Height * 0.87)).ToInt();
                    this.flowLayoutPanel1.Height = tm;
                    this.spellCodeListPanel.Height = tm;
                    this.vScrollBar1.Height = tm;
                }
            }
        }
        /// <summary>
        /// Keys are the full GetPYString of each string, and strings with equal keys share one
        /// list, e.g. "abc" and "ABC" both map to "ABC". Input order is kept within each list.
        /// </summary>
        public static Dictionary<string, List<string>> GetSpellCodesDic(List<string> CnStrs)
        {
            Dictionary<string, List<string>> res = new Dictionary<string, List<string>>();
            foreach (string str in CnStrs)
            {
                List<string> strTotal = new List<string>();
                string pyStr = GetPYString(str);
                if (res.ContainsKey(pyStr))
                {
                    // TryGetValue swaps in the existing list, so the fresh one is dropped and the
                    // write-back stores the same list again.
                    res.TryGetValue(pyStr, out strTotal);
                    strTotal.Add(str);
                    res[pyStr] = strTotal;
                }
                else
                {
                    strTotal.Add(str);
                    res.Add(pyStr, strTotal);
                }
            }
            return res;
        }
        /// <summary>
        /// Groups schools under one uppercase initial each, skipping any model whose name or code
        /// is null or empty. An exception ends the loop, and the groups built so far are returned.
        /// </summary>
        public static Dictionary<string, List<SelectSchoolModel>> GetSpellCodesDicForSchoolModel(List<SelectSchoolModel> schoolList)
        {
            Dictionary<string, List<SelectSchoolModel>> res = new Dictionary<string, List<SelectSchoolModel>>();
            try
            {
                foreach (SelectSchoolModel model in schoolList)
                {
                    if (!string.IsNullOrEmpty(model.schoolName) && !string.IsNullOrEmpty(model.schoolCode))
                    {
                        // A school with an entry in schoolPinYin is keyed by the first character
                        // of that entry. All others fall back to GetPYString of the first
                        // character of the name.
                        if (UnifiedVersionAppData.schoolPinYin != null && UnifiedVersionAppData.schoolPinYin.ContainsKey(model.schoolCode))
                        {
                            string pinyin = string.Empty;
                            var pinyinRes = UnifiedVersionAppData.schoolPinYin.TryGetValue(model.schoolCode, out pinyin);
                            string pyStr = pinyin.Substring(0,1).ToUpper();
                            List<SelectSchoolModel> strTotal = new List<SelectSchoolModel>();
                            // When the key is absent, TryGetValue sets strTotal to null, so the
                            // next line is what creates the new group list.
                            var res2 = res.TryGetValue(pyStr, out strTotal);
                            if (strTotal == null) { strTotal = new List<SelectSchoolModel>(); }
                            strTotal.Add(model);
                            if (res.ContainsKey(pyStr))
                            {
                                res[pyStr] = strTotal;
                            }
                            else
                            {
                                res.Add(pyStr, strTotal);
                            }
                        }
                        else
                        {
                            string pyStrStr = model.schoolName.Substring(0, 1);
                            List<SelectSchoolModel> strTotal = new List<SelectSchoolModel>();
                            string pyStr = GetPYString(pyStrStr);
                            if (res.ContainsKey(pyStr))
                            {
                                res.TryGetValue(pyStr, out strTotal);
                                if (strTotal == null) { strTotal = new List<SelectSchoolModel>(); }
                                strTotal.Add(model);
                                res[pyStr] = strTotal;
                            }
                            else
                            {
                                strTotal.Add(model);
                                res.Add(pyStr, strTotal);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            return res;
        }
        /// <summary>
        /// Printable ASCII (33–126) and spaces pass through unchanged. Codes 65288 and 65289 become
        /// "(" and ")", and every other character is replaced by StringHelper.GetFirstSpellCode.
        /// The result is uppercased, e.g. "a b(" gives "A B(", and an empty input gives "".
        /// </summary>
        public static string GetPYString(string str)
        {
            string tempStr = "";
            foreach (Char c in str)
            {
                if ((c >= 33 && c <= 126) || (c == 65288) || (c == 65289)
                    || (c == ' ') || (c == '）'))
                {
                    if (c == 65289 || c == 65288)
                    {
                        if (c == 65288) tempStr += "(";
                        if (c == 65289) tempStr += ")";
                    }
                    else
                        tempStr += c.ToString();
                }
                else
                {
                    tempStr += StringHelper.GetFirstSpellCode(c.ToString());
                }
            }
            return tempStr.ToUpper();
        }
        /// <summary>
        /// Rebuilds both panels from scratch. Groups are sorted by key and the schools in each
        /// group by name. With isHaveSpellCode false, no letter headings or side-bar buttons are
        /// made, rows start at the top, and each group's bottom margin stays at 20.
        /// </summary>
        public void LoadSchoolList(List<SelectSchoolModel> schoolList, bool isHaveSpellCode = true)
        {
            this.flowLayoutPanel1.Controls.Clear();
            this.spellCodeListPanel.Controls.Clear();
            Dictionary<string, List<SelectSchoolModel>> spellCodes = GetSpellCodesDicForSchoolModel(schoolList);
            spellCodes = spellCodes.OrderBy(a => a.Key).ToDictionary(p => p.Key, p => p.Value);
            int spellCodeCount = 1;
            foreach (string item in spellCodes.Keys)
            {
                int top = 0;
                // Becomes the heading height when letters are shown. It is used as the group's
                // bottom margin, which the side-bar scroll offset adds up.
                int lastYPosition = 20; //最后一个元素的高度
                List<SelectSchoolModel> val = new List<SelectSchoolModel>();
                spellCodes.TryGetValue(item, out val);

                val = val.OrderBy(a => a.schoolName).ToList();
                Panel schoolPanel = new Panel();
                schoolPanel.Name = $"schoolPanel_{item}";
                schoolPanel.AutoSize = true;
                schoolPanel.Padding = new Padding(0, 0, 50, 0);

                Label spellCodeLabel;
                if (isHaveSpellCode)
                {
                    spellCodeLabel = new Label();
                    spellCodeLabel.Font = new Font("黑体", 12, FontStyle.Regular);
                    spellCodeLabel.ForeColor = Color.FromArgb(0xFF, 0x45, 0x49, 0x4d);
                    spellCodeLabel.Location = new Point(0, top);
                    spellCodeLabel.Name = $"spellCode_{item}";
                    spellCodeLabel.Text = item;
                    spellCodeLabel.AutoSize = true;
                    schoolPanel.Controls.Add(spellCodeLabel);
                    // The first row starts one and a half heading heights down, using integer
                    // division, e.g. height 23 gives 11 + 23 = 34.
                    top = (spellCodeLabel.Height / 2) + spellCodeLabel.Height;
                    lastYPosition = spellCodeLabel.Height;

                    control_ImageButton sideBarLabel = new control_ImageButton();
                    sideBarLabel.ButtonTextFont = new Font("黑体", 9, FontStyle.Regular);
                    sideBarLabel.ButtonText_Normal = Color.FromArgb(0xFF, 0x45, 0x49, 0x4d);
                    sideBarLabel.Name = $"spellCodeSideBar_{item}";
                    sideBarLabel.ButtonText = item;
                    // ButtonData carries the letter so the click handler can find the panel named
                    // schoolPanel_ plus that letter.
                    sideBarLabel.ButtonData = item;
                    sideBarLabel.Margin = new Padding(0, -2, 0, 0);
                    sideBarLabel.UserSetMode = true;
                    sideBarLabel.Cursor = Cursors.Hand;
                    int flsWidth = spellCodeListPanel.Width;
                    // The button is a square scaled to the side bar, e.g. width 19 gives
                    // floor(14.06) = 14, so 14×14.
                    int butWidth = (Math.Floor(flsWidth * 0.74)).ToInt();
                    sideBarLabel.Size = new Size(butWidth, butWidth);
                    sideBarLabel.ImgButtonClick += SpellCodeSideBarLabel_ImgButtonClick;
                    this.spellCodeListPanel.Controls.Add(sideBarLabel);
                }
                foreach (var item2 in val)
                {
                    Label schoolLabel = new Label();
                    schoolLabel.Font = new Font("黑体", 14, FontStyle.Regular);
                    schoolLabel.Location = new Point(0, top);
                    // The school code after '+' in this name is what SelectSchool reads back to
                    // look up the clicked school.
                    schoolLabel.Name = $"selectSchool+{item2.schoolCode}";
                    schoolLabel.Text = item2.schoolName;
                    schoolLabel.AutoSize = true;
                    schoolLabel.ForeColor = Color.FromArgb(0xFF, 0x45, 0x49, 0x4d);
                    schoolLabel.Click += SelectSchool;
                    schoolLabel.Cursor = Cursors.Hand;
                    schoolLabel.MouseHover += flowLayoutPanel1_MouseHover;
                    schoolPanel.Controls.Add(schoolLabel);
                    // A name wider than 78% of the list (238.68 px at width 306) is cut to nine
                    // characters plus "...", and the tooltip shows the full name. A name too short
                    // for Substring keeps its full text.
                    if (schoolLabel.Width > this.flowLayoutPanel1.Width * 0.78)
                    {
                        try
                        {
                            schoolLabel.Text = item2.schoolName.Substring(0, 9) + "...";
                        }
                        catch
                        {
                            schoolLabel.Text = item2.schoolName;
                        }
                        this.InitButtonTooltip(schoolLabel, item2.schoolName);
                    }
                    // Redraws the check mark and highlight for the school already stored as
                    // selected, so a reload or search keeps the choice visible.
                    if (UnifiedVersionAppData.selectedSchool != null && UnifiedVersionAppData.selectedSchool.schoolCode == item2.schoolCode)
                    {
                        Point point = schoolLabel.Location;
                        int top2 = point.Y;
                        int lefts = schoolLabel.Width;
                        int leftSet = point.X + lefts;
                        PictureBox selectedSchoolCB = new PictureBox();
                        selectedSchoolCB.Name = "selectedSchoolCB";
                        selectedSchoolCB.BackgroundImage = Resources.selectSchoolCheckedBtn;
                        selectedSchoolCB.BackgroundImageLayout = ImageLayout.Stretch;
                        selectedSchoolCB.Size = new Size(schoolLabel.Height, schoolLabel.Height);
                        selectedSchoolCB.Location = new Point(leftSet, top2);
                        schoolPanel.Controls.Add(selectedSchoolCB);
                        schoolLabel.ForeColor = Color.FromArgb(255, 0, 106, 255);
                    }
                    // Each row moves down by its height plus a third of it, e.g. 24 + 8 = 32.
                    top = top + schoolLabel.Height + (schoolLabel.Height / 3);
                }
                // Measures the panel while AutoSize is still on, then fixes that size. The width
                // is capped at floor(306 × 0.8) = 244.
                int height = schoolPanel.PreferredSize.Height;
                int width = schoolPanel.PreferredSize.Width;
                if (width > this.flowLayoutPanel1.Width * 0.8)
                {
                    width = (Math.Floor(this.flowLayoutPanel1.Width * 0.8)).ToInt();
                }

                schoolPanel.AutoSize = false;
                schoolPanel.Size = new Size(width, height);
                schoolPanel.Margin = new Padding(0, 3, 0, lastYPosition);
                schoolPanel.MouseWheel += flowLayoutPanel1_MouseWheel;
                schoolPanel.MouseHover += flowLayoutPanel1_MouseHover;

                this.flowLayoutPanel1.Controls.Add(schoolPanel);
                spellCodeCount++;
            }
            // Runs after all panels are added, so the scroll range copied to vScrollBar1 matches
            // the new content.
            setScrollBarStyle();
            searchTxtSetFocus();
        }
        private void SchoolPanel_Click(object sender, EventArgs e)
        {
            // Writes the clicked panel's name, Top, Height and margins to the console.
            Panel pn = (Panel)sender;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("name:" + pn.Name);
            sb.AppendLine("Top:" + pn.Top);
            sb.AppendLine("Height:" + pn.Height);
            sb.AppendLine("Margin.Top:" + pn.Margin.Top);
            sb.AppendLine("Margin.Bottom:" + pn.Margin.Bottom);
            Console.WriteLine(sb.ToString());
        }
        private void control_OTSSelectSchool_Load(object sender, EventArgs e)
        {
            // Turns on double buffering and user painting to limit flicker while the lists are
            // rebuilt.
            this.DoubleBuffered = true;//设置本窗体
            this.SetStyle(ControlStyles.UserPaint, true);//自己绘制
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);//禁止擦除背景
            this.SetStyle(ControlStyles.DoubleBuffer, true);//双缓冲
            // The clear button's handler is attached here and not in InitializeComponent.
            clearTxtBtn.ImgButtonClick += ClearTxtBtn_Click;
        }
        private void ClearTxtBtn_Click(object sender, EventArgs e)
        {
            // Clearing the text also fires TextChanged, so the timer later runs SearchSchool on
            // the empty text as well.
            searchSchoolTxt.Text = string.Empty;
            LoadAllUVSchoolList();
            SetScroll(0);
        }
        /// <summary>
        /// Keeps at most one check mark. Any existing "selectedSchoolCB" anywhere in the control is
        /// removed and every label in its group is reset to the normal colour before the clicked
        /// label is marked.
        /// </summary>
        private void SelectSchool(object sender, EventArgs e)
        {
            //删除之前的学校box
            Control control = new Control();
            if (this.Controls.Find("selectedSchoolCB", true).Any())
            {
                control = this.Controls.Find("selectedSchoolCB", true)[0];
                var oldPnControl = control.Parent;
                oldPnControl.Controls.Remove(control);
                foreach (Control item in oldPnControl.Controls)
                {
                    if (item is Label)
                    {
                        item.ForeColor = Color.FromArgb(0xFF, 0x45, 0x49, 0x4d);
                    }
                }
            }

            Label label = (Label)sender;
            label.ForeColor = Color.FromArgb(255, 0, 106, 255);
            Point point = label.Location;
            int top = point.Y;
            int left = label.Width;
            int leftSet = point.X + left;
            PictureBox pictureBox = new PictureBox();
            pictureBox.Name = "selectedSchoolCB";
            pictureBox.BackgroundImage = Resources.selectSchoolCheckedBtn;
            pictureBox.BackgroundImageLayout = ImageLayout.Stretch;
            // The mark is a square as tall as the label, placed just right of the label's text.
            pictureBox.Size = new Size(label.Height, label.Height);
            pictureBox.Location = new Point(leftSet, top);
            Control pn = label.Parent;
            pn.Controls.Add(pictureBox);


            // Reads the code from the label name, e.g. "selectSchool+X1" gives "X1".
            // selectedSchool becomes null when no school in unifiedVersionSchoolList has that
            // code.
            string schoolCode = label.Name.Split('+')[1];
            UnifiedVersionAppData.selectedSchool = UnifiedVersionAppData.unifiedVersionSchoolList.Where(a => a.schoolCode == schoolCode).FirstOrDefault();
            UXEvent.Invoke(this, e);
        }
        /// <summary>
        /// Matches the keyword as a case-insensitive substring of each key in schoolKeyNameDic,
        /// after StringHelper.ToDBC. It then keeps the schools whose code was collected, so a
        /// school matched by several keys appears once. Results are sorted by name.
        /// </summary>
        private List<SelectSchoolModel> GetSchoolListByKeyword(string keyword)
        {
            List<string> schoolCodeList = new List<string>();
            foreach (string item in UnifiedVersionAppData.schoolKeyNameDic.Keys)
            {
                if (item.ToLower().Contains(StringHelper.ToDBC(keyword).ToLower()))
                {
                    schoolCodeList.AddRange(UnifiedVersionAppData.schoolKeyNameDic[item]);
                }
            }
            List<SelectSchoolModel> res = UnifiedVersionAppData.unifiedVersionSchoolList.Where(a => schoolCodeList.Contains(a.schoolCode)).OrderBy(a => a.schoolName).ToList();
            if (res == null || !res.Any())
            {
                res = new List<SelectSchoolModel>();
            }
            return res;
        }
        /// <summary>
        /// Empty text shows the full lettered list. Search results are shown without letter
        /// headings or side bar, or a placeholder message when nothing matches.
        /// </summary>
        private void SearchSchool()
        {
            string keyword = searchSchoolTxt.Text;
            List<SelectSchoolModel> res = new List<SelectSchoolModel>();
            if (string.IsNullOrEmpty(keyword))
            {
                LoadAllUVSchoolList();
            }
            else
            {
                res = GetSchoolListByKeyword(keyword);
                if (res == null || !res.Any())
                {
                    EmptyDataDisplayPage("暂无搜索结果，换个词搜索试试…");
                    return;
                }
                else
                {
                    LoadSchoolList(res, false);
                }
            }
        }
        private void searchBtnPic_Click(object sender, EventArgs e)
        {
            this.SearchSchool();
        }

        public void LoadAllUVSchoolList()
        {
            // A null or empty school list shows a placeholder instead of calling LoadSchoolList.
            List<SelectSchoolModel> unifiedVersionSchoolList = UnifiedVersionAppData.unifiedVersionSchoolList;
            if (unifiedVersionSchoolList == null || !unifiedVersionSchoolList.Any())
            {
                EmptyDataDisplayPage("暂无内容");
                return;
            }
            LoadSchoolList(unifiedVersionSchoolList);
        }
        /// <summary>
        /// Resets every side-bar button to the normal circle and marks the clicked one blue. It
        /// then scrolls flowLayoutPanel1 so the matching group is at the top.
        /// </summary>
        private void SpellCodeSideBarLabel_ImgButtonClick(object sender, EventArgs e)
        {
            foreach (Control item in this.spellCodeListPanel.Controls)
            {
                if (item is control_ImageButton)
                {
                    (item as control_ImageButton).SetButton(Color.Black, Resources.selectSchoolSideBarBG_circleNormal);
                }
            }
            control_ImageButton img = (control_ImageButton)sender;
            img.SetButton(Color.Black, Resources.selectSchoolSideBarBG_circleBlue);
            string str = (string)img.ButtonData;
            string schoolPanelName = $"schoolPanel_{str}";
            int ptop = 0;
            // Adds up the full vertical space of every panel before the target. For example, two
            // panels 100 high with margins 3 and 23 give 2 × 126 = 252. The scroll is only applied
            // when the target panel exists.
            foreach (Control item in this.flowLayoutPanel1.Controls)
            {
                if (item.Name == schoolPanelName)
                {
                    break;
                }
                ptop = ptop + item.Margin.Top + item.Padding.Top + item.Padding.Bottom + item.Margin.Bottom + item.Height;
            }
            img.SetButton(Color.Black, Resources.selectSchoolSideBarBG_circleBlue);
            Control[] scroolTopControlItems = this.flowLayoutPanel1.Controls.Find($"schoolPanel_{str}", true);
            if (scroolTopControlItems.Length > 0)
            {
                SetScroll(ptop);
            }
        }
        /// <summary>
        /// Moves both the panel and the custom bar. y must lie within the bar's Minimum–Maximum,
        /// which setScrollBarStyle copies from the panel.
        /// </summary>
        private void SetScroll(int y)
        {
            this.flowLayoutPanel1.AutoScrollPosition = new Point(0, y);
            this.vScrollBar1.Value = y;
        }
        private void flowLayoutPanel1_Enter(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Replaces both lists with one centred message label, 10 px narrower than the list (296 at
        /// width 306).
        /// </summary>
        private void EmptyDataDisplayPage(string txt)
        {
            this.flowLayoutPanel1.Controls.Clear();
            this.spellCodeListPanel.Controls.Clear();
            Label name = new Label();
            name.Width = this.flowLayoutPanel1.Width - 10;
            name.TextAlign = ContentAlignment.MiddleCenter;
            name.Font = new Font("黑体", 9, FontStyle.Regular);
            name.ForeColor = Color.FromArgb(0xFF, 0x66, 0x6A, 0x77);
            name.Text = txt;
            this.flowLayoutPanel1.Controls.Add(name);
        }
        /// <summary>
        /// Every keystroke pushes the timestamp forward. The timer is only started here; the first
        /// tick at least 100 ms after the last change stops it.
        /// </summary>
        private void searchSchoolTxt_TextChanged(object sender, EventArgs e)
        {
            UnifiedVersionAppData.lastTextChangeTime = DateTime.Now;
            if (!tim_Search.Enabled)
            {
                tim_Search.Enabled = true;
            }
        }
        /// <summary>
        /// The Interval is not set in InitializeComponent, so ticks come at the Windows Forms
        /// default of 100 ms. A change at t=0 fails the strict check at t=100 and searches at about
        /// t=200. Clearing the stamp and stopping the timer give one search per burst of typing.
        /// </summary>
        private void tim_Search_Tick(object sender, EventArgs e)
        {
            if (UnifiedVersionAppData.lastTextChangeTime != null)
            {
                var now = DateTime.Now;
                if (UnifiedVersionAppData.lastTextChangeTime.Value.AddMilliseconds(100) < now)
                {
                    SearchSchool();
                    UnifiedVersionAppData.lastTextChangeTime = null;
                    SetScroll(0);
                    this.tim_Search.Enabled = false;
                }
            }
        }
        private void searchSchoolTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the Enter key, which searches at once without waiting for the timer.
            if (e.KeyChar == (char)13)
            {
                SearchSchool();
            }
            string str = e.KeyChar.ToString();
        }
        /// <summary>
        /// Each call makes a new ToolTip that shows the full text after 100 ms.
        /// </summary>
        private void InitButtonTooltip(Control contr, string str)
        {
            ToolTip tooltip = new ToolTip();
            tooltip.InitialDelay = 100;
            tooltip.SetToolTip(contr, str);
        }
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // Copies a drag on the custom bar to the panel's own scroll position.
            this.flowLayoutPanel1.VerticalScroll.Value = this.vScrollBar1.Value;
        }
        /// <summary>
        /// Focuses the list when the pointer is over it so the wheel scrolls it, then copies the
        /// resulting position back to the custom bar. It is attached to the list, each group panel
        /// and the search box.
        /// </summary>
        private void flowLayoutPanel1_MouseWheel(object sender, MouseEventArgs e)
        {
            Boolean rectangle = this.flowLayoutPanel1.RectangleToScreen(this.flowLayoutPanel1.ClientRectangle).Contains(Control.MousePosition);
            Boolean focus = this.flowLayoutPanel1.Focused;
            if (rectangle && !focus)
            {
                this.flowLayoutPanel1.Focus();
            }
            this.vScrollBar1.Value = this.flowLayoutPanel1.VerticalScroll.Value;
        }
        private void flowLayoutPanel1_Click(object sender, EventArgs e)
        {
            this.flowLayoutPanel1.Focus();
        }
        /// <summary>
        /// Takes focus for wheel scrolling on hover, unless the search box has it, so typing is not
        /// interrupted.
        /// </summary>
        private void flowLayoutPanel1_MouseHover(object sender, EventArgs e)
        {
            Boolean focus = this.flowLayoutPanel1.Focused;
            if (!searchSchoolTxt.Focused && !focus)
            {
                this.flowLayoutPanel1.Focus();
            }

        }
        /// <summary>
        /// Returns focus to the search box after every list rebuild so typing can continue.
        /// </summary>
        private void searchTxtSetFocus()
        {
            try
            {
                bool focus = this.searchSchoolTxt.Focused;
                if (!focus)
                {
                    this.searchSchoolTxt.Focus();
                    Console.WriteLine("searchSchoolTxt.Focus");
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Copies the list's scroll range to the custom bar. It places panel1 flush with the list's
        /// right edge, 0 + 306 − 32 = 274, at the list's height, so the bar covers that edge.
        /// </summary>
        private void setScrollBarStyle()
        {
            vScrollBar1.Maximum = this.flowLayoutPanel1.VerticalScroll.Maximum;
            vScrollBar1.Minimum = this.flowLayoutPanel1.VerticalScroll.Minimum;
            vScrollBar1.LargeChange = this.flowLayoutPanel1.VerticalScroll.LargeChange;
            vScrollBar1.SmallChange = this.flowLayoutPanel1.VerticalScroll.SmallChange;

            this.flowLayoutPanel1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.flowLayoutPanel1_MouseWheel);
            this.panel1.Height = this.flowLayoutPanel1.Height;
            int left = this.flowLayoutPanel1.Location.X + this.flowLayoutPanel1.Width - this.panel1.Width;
            this.searchSchoolTxt.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.flowLayoutPanel1_MouseWheel);
            this.panel1.Location = new Point(left, this.flowLayoutPanel1.Location.Y);
            this.vScrollBar1.Dock = DockStyle.Right;
        }
        /// <summary>
        /// Raised after a school click, once selectedSchool has been updated, with the clicked
        /// label as sender.
        /// </summary>
        public event EventHandler UXEvent;
    }
}
