/*
 * A school picker: it groups schools by the first letter of their pinyin and shows each group as a
 * panel of clickable labels in a scrollable flow panel, with a side bar of letter buttons that
 * scroll to their group. Typing in the search box records a shared last-change time and starts a
 * timer. Once 100 ms pass with no further change, the timer runs the keyword search and reloads
 * the list; Enter runs the search at once. Clicking a school moves the check mark, stores that
 * school in UnifiedVersionAppData.selectedSchool and invokes UXEvent. The pinyin cache, keyword
 * index, school list and selection all live in UnifiedVersionAppData.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion;
using JaltaVio.OTSClient.OTSControls.Common;
using JaltaVio.OTSClient.Properties;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSControls
{
    public partial class control_OTSSelectSchool : UserControl
    {
        /// <summary>
        /// outSize defaults to an empty Size with height 0, so the list is resized only when the
        /// caller passes a positive height that is smaller than the designed control height.
        /// </summary>
        public control_OTSSelectSchool(Size outSize = new Size())
        {
            InitializeComponent();
            if (outSize.Height > 0)
            {
                if (outSize.Height < this.Height)
                {
                    // Only the list, the letter bar and the scroll bar are shrunk, to 87% of the
                    // given height; for example, a height of 300 gives Math.Floor(261.0) = 261 for
                    // all three. The control's own size is left as it is.
                    int height = Math.Floor(outSize.Height * 0.87).ToInt();
                    flowLayoutPanel1.Height = height;
                    spellCodeListPanel.Height = height;
                    control_PanelVScrollBar1.Height = height;
                }
            }
        }




        /// <summary>
        /// 获取按首字母排序的字典
        /// </summary>
        /// <param name="CnStrs"></param>
        /// <returns></returns>
        public static Dictionary<string, List<string>> GetSpellCodesDic(List<string> CnStrs)
        {
            // The key is GetPYString of the whole string, not just its first character. Two
            // strings share a group only when their entire converted forms are equal.
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            foreach (string item in CnStrs)
            {
                List<string> listSpellCode = new List<string>();
                string firstSpellCode = control_OTSSelectSchool.GetPYString(item);
                if (dic.ContainsKey(firstSpellCode))
                {
                    // The list read back is the one already stored under this key, so the item is
                    // appended to the existing group.
                    dic.TryGetValue(firstSpellCode, out listSpellCode);
                    listSpellCode.Add(item);
                    dic[firstSpellCode] = listSpellCode;
                }
                else
                {
                    listSpellCode.Add(item);
                    dic.Add(firstSpellCode, listSpellCode);
                }
            }
            return dic;
        }



        /// <summary>
        /// 获取指定集合 按他们的首个拼音首字母排序的字典
        /// </summary>
        /// <param name="schoolList"></param>
        /// <returns></returns>
        public static Dictionary<string, List<SelectSchoolModel>> GetSpellCodesDicForSchoolModel(List<SelectSchoolModel> schoolList)
        {
            // Schools with an empty name or code are skipped. Any exception ends the loop, the
            // catch below swallows it, and the groups built so far are returned, so the schools
            // after the failing one are missing.
            Dictionary<string, List<SelectSchoolModel>> dic = new Dictionary<string, List<SelectSchoolModel>>();
            try
            {
                foreach (SelectSchoolModel item in schoolList)
                {
                    if (!string.IsNullOrEmpty(item.schoolName) && !string.IsNullOrEmpty(item.schoolCode))
                    {
                        // A cached pinyin for the school code is preferred. Its first character is
                        // upper-cased and used as the group key. An empty cached string makes
                        // Substring throw, which ends the grouping as described above.
                        if (UnifiedVersionAppData.schoolPinYin != null && UnifiedVersionAppData.schoolPinYin.ContainsKey(item.schoolCode))
                        {
                            string pinYinStr = string.Empty;
                            bool isTrue = UnifiedVersionAppData.schoolPinYin.TryGetValue(item.schoolCode, out pinYinStr);
                            string firstPinYin = pinYinStr.Substring(0, 1).ToUpper();
                            List<SelectSchoolModel> listSpellCode = new List<SelectSchoolModel>();
                            // When the key is absent, TryGetValue sets the out list to null, which
                            // is why a new list is created on the next lines.
                            bool istrue = dic.TryGetValue(firstPinYin, out listSpellCode);
                            if (listSpellCode == null)
                            {
                                listSpellCode = new List<SelectSchoolModel>();
                            }
                            listSpellCode.Add(item);
                            dic[firstPinYin] = listSpellCode;
                        }
                        else
                        {
                            //因为如果没有缓存 那么
                            string firstChar = item.schoolName.Substring(0, 1);
                            List<SelectSchoolModel> listSpellCode = new List<SelectSchoolModel>();
                            // Without a cached pinyin, only the first character of the name is
                            // converted. A Latin letter or digit stays itself in upper case, and a
                            // full-width parenthesis becomes its ASCII form.
                            string firstSpellCode = GetPYString(firstChar);
                            if (dic.ContainsKey(firstSpellCode))
                            {
                                dic.TryGetValue(firstSpellCode, out listSpellCode);
                                if (listSpellCode == null)
                                {
                                    listSpellCode = new List<SelectSchoolModel>();
                                }
                                listSpellCode.Add(item);
                                dic[firstSpellCode] = listSpellCode;
                            }
                            else
                            {
                                listSpellCode.Add(item);
                                dic.Add(firstSpellCode, listSpellCode);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return dic;
        }

        /// <summary>
        /// 获取字符串的拼音字母 保留符号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetPYString(string str)
        {
            // Printable ASCII from '!' to '~' and spaces are copied unchanged, full-width
            // parentheses become ASCII ones, and every other character is passed to
            // StringHelper.GetFirstSpellCode. The whole result is then upper-cased. An empty input
            // returns an empty string.
            string tempStr = "";
            string strTemp = str;
            for (int i = 0; i < strTemp.Length; i++)
            {
                char c = strTemp[i];
                if ((c >= '!' && c <= '~') || c == ' ' || c == '）' || c == '（')
                {
                    if (c == '（' || c == '）') //全角小括号
                    {
                        if (c == '（') { tempStr += "("; }
                        if (c == '）') { tempStr += ")"; }
                    }
                    else
                    {///其他符号
                        tempStr += c.ToString();
                    }

                }
                else
                {///中文
                    tempStr += StringHelper.GetFirstSpellCode(c.ToString());
                }
            }
            return tempStr.ToUpper();
        }


        /// <summary>
        /// 加载学校集合
        /// </summary>
        /// <param name="schoolList"></param>
        /// <param name="isHaveSpellCode"></param>
        public void LoadSchoolList(List<SelectSchoolModel> schoolList, bool isHaveSpellCode = true)
        {
            //清除原有的
            flowLayoutPanel1.Controls.Clear();
            // Both the school list and the letter bar are rebuilt from scratch on every call.
            spellCodeListPanel.Controls.Clear();

            Dictionary<string, List<SelectSchoolModel>> dic = control_OTSSelectSchool.GetSpellCodesDicForSchoolModel(schoolList);
            // Keys are sorted with the default string ordering. The dictionary is then rebuilt in
            // that order so that the loop below creates the panels and side-bar buttons
            // alphabetically.
            dic = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
            int num = 1;
            foreach (var key in dic.Keys)
            {
                //存储当前label的y轴以及当面panel的高度
                int panelAndCurrentLabelTop = 0;
                // This bottom margin is used only when there is no letter heading, as in search
                // results. With a heading, the margin becomes the heading height.
                int spellCodeBarMarginBottom = 20;

                List<SelectSchoolModel> listSchool = new List<SelectSchoolModel>();
                // The key comes from dic itself, so this lookup always finds its list.
                dic.TryGetValue(key, out listSchool);

                listSchool = listSchool.OrderBy(a => a.schoolName).ToList();

                //创建panel
                Panel panel = new Panel();
                // The side-bar click handler finds the target group through this exact name
                // prefix.
                panel.Name = "schoolPanel_" + key;
                panel.AutoSize = true;
                panel.Padding = new Padding() { Right = 50 };

                if (isHaveSpellCode)
                {
                    //拼音首字母
                    Label spellCode = new Label();
                    spellCode.Font = new Font("黑体", 12);
                    spellCode.ForeColor = Color.FromArgb(1, 69, 73, 77);
                    spellCode.Location = new Point(0, panelAndCurrentLabelTop);
                    spellCode.Name = "spellCode_" + key;
                    spellCode.Text = key;
                    spellCode.AutoSize = true;
                    panel.Controls.Add(spellCode);
                    // School rows start one and a half heading heights down; for example, a
                    // heading 16 px high puts the first school at 8 + 16 = 24.
                    panelAndCurrentLabelTop = spellCode.Height / 2 + spellCode.Height;
                    spellCodeBarMarginBottom = spellCode.Height;

                    //左侧的按钮条
                    control_ImageButton sideBarBtn = new control_ImageButton();
                    sideBarBtn.ButtonTextFont = new Font("黑体", 9);
                    sideBarBtn.ButtonText_Normal = Color.FromArgb(1, 69, 73, 77);
                    sideBarBtn.Name = "spellCodeSideBar_" + key;
                    sideBarBtn.ButtonText = key;
                    // ButtonData carries the letter back to SpellCodeSideBarLabel_ImgButtonClick,
                    // which uses it to rebuild the panel name.
                    sideBarBtn.ButtonData = key;
                    sideBarBtn.Margin = new Padding { Left = 0, Top = -2, Right = 0, Bottom = 0 };
                    sideBarBtn.UserSetMode = true;
                    sideBarBtn.Cursor = Cursors.Hand;
                    int spellCodeListPanelWidth = spellCodeListPanel.Width;
                    // The button is a square 74% as wide as the letter bar; the designed width of
                    // 19 gives Math.Floor(14.06) = 14 px.
                    int radius = Math.Floor((spellCodeListPanelWidth) * 0.74).ToInt();
                    sideBarBtn.Size = new Size(radius, radius);
                    sideBarBtn.ImgButtonClick += SpellCodeSideBarLabel_ImgButtonClick;
                    spellCodeListPanel.Controls.Add(sideBarBtn);
                }

                foreach (SelectSchoolModel schoolModel in listSchool)
                {
                    // Each label is placed at the running top. After the row, the top advances by
                    // the label height plus a third of it; for example, a label 18 px high moves
                    // it by 24.
                    Label lb = new Label();
                    lb.Font = new Font("黑体", 14);
                    lb.Location = new Point(0, panelAndCurrentLabelTop);
                    // The school code is put after '+' in the label name; SelectSchool splits on
                    // '+' to get it back.
                    lb.Name = "selectSchool+" + schoolModel.schoolCode;
                    lb.Text = schoolModel.schoolName;
                    lb.AutoSize = true;
                    lb.ForeColor = Color.FromArgb(1, 69, 73, 77);
                    lb.Click += SelectSchool;
                    lb.Cursor = Cursors.Hand;
                    panel.Controls.Add(lb);

                    // Labels wider than 78% of the list, about 238 px at the designed width of
                    // 306, are cut to their first 9 characters plus "...". The full name is shown
                    // in a tooltip. If the name has fewer than 9 characters, Substring throws and
                    // the catch restores the full name.
                    if (lb.Width > flowLayoutPanel1.Width * 0.78)
                    {
                        try
                        {
                            lb.Text = schoolModel.schoolName.Substring(0, 9) + "...";
                        }
                        catch
                        {
                            lb.Text = schoolModel.schoolName;
                        }

                        InitButtonTooltip(lb, schoolModel.schoolName);
                    }



                    //如果是选中教育局 那么显示选中式样
                    if (UnifiedVersionAppData.selectedSchool != null)
                    {
                        // When the list is rebuilt, the school that is already selected gets the
                        // same check mark and blue text that SelectSchool applies. The picture
                        // name "selectedSchoolCB" is how SelectSchool later finds and removes it.
                        if (UnifiedVersionAppData.selectedSchool.schoolCode == schoolModel.schoolCode)
                        {
                            Point point = lb.Location;
                            int lbY = point.Y;
                            int lbWidth = lb.Width;
                            int lbX = point.X + lbWidth;

                            PictureBox pictureBoxCheckedBtn = new PictureBox();
                            pictureBoxCheckedBtn.Name = "selectedSchoolCB";
                            pictureBoxCheckedBtn.BackgroundImage = Resources.selectSchoolCheckedBtn;
                            pictureBoxCheckedBtn.BackgroundImageLayout = ImageLayout.Stretch;
                            pictureBoxCheckedBtn.Size = new Size(lb.Height, lb.Height);
                            // The check mark is a square as tall as the label and sits just past
                            // the label's right edge, on the same row.
                            pictureBoxCheckedBtn.Location = new Point(lbX, lbY);

                            panel.Controls.Add(pictureBoxCheckedBtn);

                            lb.ForeColor = Color.FromArgb(1, 0, 106, 255);
                        }
                    }
                    //存储当前label的y轴以及当面panel的高度
                    panelAndCurrentLabelTop = panelAndCurrentLabelTop + lb.Height + (lb.Height / 3);
                }
                //panel添加到主界面
                int panelHeight = panel.PreferredSize.Height;
                // The panel's preferred size is measured while AutoSize is still on. The width is
                // then capped at 80% of the list width; at 306 px this is Math.Floor(244.8) = 244.
                int panelWidth = panel.PreferredSize.Width;
                if (panelWidth > (flowLayoutPanel1.Width * 0.8))
                {
                    panelWidth = Math.Floor(flowLayoutPanel1.Width * 0.8).ToInt();
                }

                // AutoSize is turned off so that the capped size is kept. Content past the cap is
                // clipped.
                panel.AutoSize = false;
                panel.Size = new Size(panelWidth, panelHeight);
                panel.Margin = new Padding { Bottom = spellCodeBarMarginBottom, Left = 0, Right = 0, Top = 3 };
                flowLayoutPanel1.Controls.Add(panel);
                num++;
            }
        }

        /// <summary>
        /// Writes the clicked panel's name, top, height and vertical margins to the console.
        /// </summary>
        private void SchoolPanel_Click(object sender, System.EventArgs e)
        {
            Panel panel1 = (Panel)sender;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("name:" + panel1.Name);
            sb.AppendLine("Top:" + panel1.Top);
            sb.AppendLine("Height:" + panel1.Height);
            sb.AppendLine("Margin.Top:" + panel1.Margin.Top);
            sb.AppendLine("Margin.Bottom:" + panel1.Margin.Bottom);
            Console.WriteLine(sb.ToString());
        }


        /// <summary>
        /// Invoked at the end of SelectSchool, after UnifiedVersionAppData.selectedSchool has been
        /// set, with the original click arguments.
        /// </summary>
        public event EventHandler UXEvent;

        /// <summary>
        /// 加载事件 优化自绘区域闪烁
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void control_OTSSelectSchool_Load(object sender, EventArgs e)
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // The clear button handler is attached here, so it is attached once for each time Load
            // fires.
            clearTxtBtn.ImgButtonClick += ClearTxtBtn_Click;
        }





        /// <summary>
        /// 清除文本框文字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearTxtBtn_Click(object sender, System.EventArgs e)
        {
            // Clearing the text also fires TextChanged, which starts the search timer. After about
            // 100 ms, the timer runs SearchSchool with an empty keyword, which reloads the full
            // list again.
            this.searchSchoolTxt.Text = string.Empty;
            this.LoadAllUVSchoolList();
            this.SetScroll(0);
        }

        /// <summary>
        /// 选择学校
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectSchool(object sender, EventArgs e)
        {
            //把原来的搞掉
            Control schoolCB = new Control();
            // The search is recursive over all child controls. Only the first match, which is the
            // previous check mark, is removed.
            var selectedSchoolCB = this.Controls.Find("selectedSchoolCB", true);
            if (selectedSchoolCB.Any())
            {
                schoolCB = this.Controls.Find("selectedSchoolCB", true)[0];
                Control panel = schoolCB.Parent;
                panel.Controls.Remove(schoolCB);

                //把里面的label的颜色设置回正常
                foreach (Control item in panel.Controls)
                {
                    if (item is Label)
                    {
                        // Every label in the old panel is reset to the normal color, including the
                        // letter heading, which uses the same color.
                        item.ForeColor = Color.FromArgb(1, 69, 73, 77);
                    }
                }
            }
            //设置右侧选中标志
            Label currentLb = (Label)sender;
            currentLb.ForeColor = Color.FromArgb(1, 0, 106, 255);
            Point point = currentLb.Location;
            int lbY = point.Y;
            int lbWidth = currentLb.Width;
            int lbX = point.X + lbWidth;

            PictureBox pictureBoxCheckedBtn = new PictureBox();
            pictureBoxCheckedBtn.Name = "selectedSchoolCB";
            pictureBoxCheckedBtn.BackgroundImage = Resources.selectSchoolCheckedBtn;
            pictureBoxCheckedBtn.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBoxCheckedBtn.Size = new Size(currentLb.Height, currentLb.Height);
            pictureBoxCheckedBtn.Location = new Point(lbX, lbY);
            //添加图片
            Control panel1 = currentLb.Parent;
            panel1.Controls.Add(pictureBoxCheckedBtn);
            // The school code is the text between the first and the second '+' of the label name.
            string schoolCode = currentLb.Name.Split('+')[1];
            // FirstOrDefault leaves selectedSchool null when no school in the list has this code.
            UnifiedVersionAppData.selectedSchool = UnifiedVersionAppData.unifiedVersionSchoolList.Where(a => a.schoolCode == schoolCode).FirstOrDefault();

            UXEvent(this, e);
        }


        /// <summary>
        /// 通过关键词获取结果集
        /// </summary>
        private List<SelectSchoolModel> GetSchoolListByKeyword(string keyword)
        {
            //先获取寻找的名字  应该先根据存储的缓存中寻找学校在线码 然后再求匹配
            List<string> schoolCodeList = new List<string>();
            // The keyword goes through StringHelper.ToDBC, and both sides are lower-cased. Every
            // key of schoolKeyNameDic that contains it as a substring adds its codes. Repeated
            // codes do not duplicate schools, because the final list is filtered from the school
            // list.
            foreach (var item in UnifiedVersionAppData.schoolKeyNameDic.Keys)
            {
                if (item.ToLower().Contains(StringHelper.ToDBC(keyword).ToLower()))
                {
                    schoolCodeList.AddRange(UnifiedVersionAppData.schoolKeyNameDic[item]);
                }
            }
            // Where and ToList never return null, so the check below only catches an empty result.
            List<SelectSchoolModel> schoolList = UnifiedVersionAppData.unifiedVersionSchoolList.Where(a => schoolCodeList.Contains(a.schoolCode)).OrderBy(a => a.schoolName).ToList();
            if (schoolList == null || schoolList.Any() == false)
            {
                schoolList = new List<SelectSchoolModel>();
            }

            return schoolList;
        }


        /// <summary>
        /// 根据搜索关键词搜索学校
        /// </summary>
        private void SearchSchool()
        {
            string keyword = this.searchSchoolTxt.Text;
            List<SelectSchoolModel> schoolList = new List<SelectSchoolModel>();
            //如果关键词为空 则调用返回全部数据的集合
            if (string.IsNullOrEmpty(keyword))
            {
                this.LoadAllUVSchoolList();
                return;
            }
            else
            {
                schoolList = GetSchoolListByKeyword(keyword);
                if (schoolList == null || schoolList.Any() == false)
                {
                    // An empty result replaces the list with a centered message and clears the
                    // letter bar.
                    this.EmptyDataDisplayPage("暂无搜索结果，换个词搜索试试…");
                    return;
                }
            }

            // Search results are still grouped into letter panels, but without headings or
            // side-bar buttons.
            this.LoadSchoolList(schoolList, false);
        }

        /// <summary>
        /// 搜索按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchBtnPic_Click(object sender, EventArgs e)
        {
            SearchSchool();
        }

        /// <summary>
        /// 加载初始统一版的学校列表
        /// </summary>
        public void LoadAllUVSchoolList()
        {
            // A null or empty cached school list shows the empty-state message instead of any
            // panels.
            List<SelectSchoolModel> uvsModelList = UnifiedVersionAppData.unifiedVersionSchoolList;
            if (uvsModelList == null || uvsModelList.Any() == false)
            {
                this.EmptyDataDisplayPage("暂无内容");
                return;
            }

            this.LoadSchoolList(uvsModelList);
        }

        /// <summary>
        /// 每一个拼音字母条按钮的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpellCodeSideBarLabel_ImgButtonClick(object sender, System.EventArgs e)
        {
            // Every letter button is reset to the normal circle before the clicked one is
            // highlighted.
            foreach (var item in spellCodeListPanel.Controls)
            {
                if (item is control_ImageButton)
                {
                    ((control_ImageButton)item).SetButton(Color.Black, Resources.selectSchoolSideBarBG_circleNormal);
                }
            }
            control_ImageButton currentSideBarBtn = (control_ImageButton)sender;
            currentSideBarBtn.SetButton(Color.Black, Resources.selectSchoolSideBarBG_circleBlue);
            string selectItem = (string)currentSideBarBtn.ButtonData;
            string selectedPannelName = "schoolPanel_" + selectItem;
            int scrollY = 0;
            foreach (Control panel in flowLayoutPanel1.Controls)
            {
                if (panel.Name != selectedPannelName)
                {
                    // The scroll offset is the sum of the full outer heights of the panels before
                    // the target. For example, two earlier panels 100 px high with margins of 3
                    // and 16 give 2 × 119 = 238.
                    scrollY += panel.Margin.Top + panel.Padding.Top + panel.Padding.Bottom + panel.Margin.Bottom + panel.Height;
                    continue;
                }
                break;
            }
            currentSideBarBtn.SetButton(Color.Black, Resources.selectSchoolSideBarBG_circleBlue);
            var searchedCtrl = flowLayoutPanel1.Controls.Find(selectedPannelName, true);
            // If no panel has this name, the loop above has summed every panel, and no scrolling
            // happens.
            if (searchedCtrl.Length != 0)
            {
                SetScroll(scrollY);
            }
        }



        /// <summary>
        /// 设置滚动条
        /// </summary>
        private void SetScroll(int y)
        {
            // Setting AutoScrollPosition with a positive y scrolls down that many pixels. The
            // custom scroll bar is then told to redraw its slider to match.
            this.flowLayoutPanel1.AutoScrollPosition = new Point(0, y);
            control_PanelVScrollBar1.UpdateSlidebar();
        }

        private void flowLayoutPanel1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 显示数据为空的界面
        /// </summary>
        /// <param name="txt"></param>
        private void EmptyDataDisplayPage(string txt)
        {
            this.flowLayoutPanel1.Controls.Clear();
            this.spellCodeListPanel.Controls.Clear();
            Label lb = new Label();
            // The label is 10 px narrower than the list, to match its 5 px padding on each side.
            lb.Width = this.flowLayoutPanel1.Width - 10;
            lb.TextAlign = ContentAlignment.MiddleCenter;
            lb.Font = new Font("黑体", 9);
            lb.ForeColor = Color.FromArgb(1, 102, 106, 119);
            lb.Text = txt;
            this.flowLayoutPanel1.Controls.Add(lb);
        }

        /// <summary>
        /// 输入框文字修改事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchSchoolTxt_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke pushes the shared timestamp forward, which keeps delaying the search
            // until typing pauses.
            UnifiedVersionAppData.lastTextChangeTime = DateTime.Now;
            //这个timer的意义是 标示当前是不是正在进行输入，如果没有进行输入的话，就如同获取所有数据
            if (this.tim_Search.Enabled == false)
            {
                // The designer sets no Interval, so the timer uses the WinForms default of 100 ms.
                this.tim_Search.Enabled = true;
            }
        }

        private void tim_Search_Tick(object sender, EventArgs e)
        {
            if (UnifiedVersionAppData.lastTextChangeTime != null)
            {
                // The search runs only after more than 100 ms have passed since the last change.
                // Keystrokes 50 ms apart keep putting it off.
                if (((DateTime)UnifiedVersionAppData.lastTextChangeTime).AddMilliseconds(100) < DateTime.Now)
                {
                    SearchSchool();
                    // The timestamp is cleared and the timer is stopped, so the search runs once
                    // per pause. The next text change starts the cycle again.
                    UnifiedVersionAppData.lastTextChangeTime = null;
                    this.SetScroll(0);
                    this.tim_Search.Enabled = false;
                }
            }
        }

        /// <summary>
        /// 回车查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchSchoolTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter searches at once, without waiting for the timer.
            if (e.KeyChar == (char)Keys.Enter)
            {
                SearchSchool();
            }
        }

        #region 方法

        //显示工具类提示
        private void InitButtonTooltip(Control contr, string str)
        {
            // A new ToolTip is created on each call. It appears 100 ms after the pointer rests on
            // the label.
            ToolTip toolTip = new ToolTip();
            toolTip.InitialDelay = 100;
            //设置文字提示信息
            toolTip.SetToolTip(contr, str);
        }
        #endregion
    }
}
