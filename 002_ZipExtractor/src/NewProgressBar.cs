/*
 * Paints a progress bar by hand: user painting is turned on, the whole client area is filled with
 * the back color, then an inset bar is drawn whose width follows Value over Maximum.
 */
using System.Drawing;
using System.Windows.Forms;

// Gets around progressbar color glitch on Windows 10
public class NewProgressBar : ProgressBar {
    SolidBrush backBrush = null;
    SolidBrush foreBrush = null;
    int border = 1;

    public NewProgressBar()
        : base() {
        this.SetStyle(ControlStyles.UserPaint, true);
    }

    protected override void OnPaint(PaintEventArgs e) {
        // The brushes are built on the first paint only, so later BackColor or ForeColor changes
        // do not show.
        if (backBrush == null) {
            backBrush = new SolidBrush(this.BackColor);
            foreBrush = new SolidBrush(this.ForeColor);
        }

        Rectangle bounds = this.ClientRectangle;
        int oldWidth = bounds.Width;
        // For example, a 200-pixel-wide bar at Value 25 of Maximum 100 gets a filled width of 50.
        bounds.Width = (int)(bounds.Width * ((double)Value / Maximum));
        if (ProgressBarRenderer.IsSupported) ProgressBarRenderer.DrawHorizontalBar(e.Graphics, e.ClipRectangle);
        e.Graphics.FillRectangle(backBrush, 0, 0, oldWidth, bounds.Height);
        e.Graphics.FillRectangle(foreBrush, border, border, bounds.Width - border * 2, bounds.Height - border * 2);
    }
}
