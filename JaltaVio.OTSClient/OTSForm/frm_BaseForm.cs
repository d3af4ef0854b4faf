using System.Drawing;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSForm
{
    /// <summary>
    /// 窗体基类：按住指定控件拖动窗体
    /// </summary>
    public class frm_BaseForm : Form
    {
        private Point _mousePoint;

        /// <summary>
        /// 按住这些控件可拖动窗体
        /// </summary>
        public void ControlMove(Control[] controls)
        {
            foreach (Control c in controls)
            {
                c.MouseDown += Move_MouseDown;
                c.MouseMove += Move_MouseMove;
            }
        }

        /// <summary>
        /// 取消这些控件的拖动
        /// </summary>
        public void RemoveControlMove(Control[] controls)
        {
            foreach (Control c in controls)
            {
                c.MouseDown -= Move_MouseDown;
                c.MouseMove -= Move_MouseMove;
            }
        }

        private void Move_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _mousePoint = PointToClient(MousePosition);
            }
        }

        private void Move_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Top = MousePosition.Y - _mousePoint.Y;
                Left = MousePosition.X - _mousePoint.X;
            }
        }
    }
}
