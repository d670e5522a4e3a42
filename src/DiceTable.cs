/*
 * A desktop dice table: DiceMath draws each roll from a cryptographic generator, DieCard shows one
 * die as a selectable card, DiceSounds plays embedded rolling sounds, and TableForm holds the
 * layout and the roll cycle. A roll starts in StartRoll, which marks the chosen card indexes in
 * the shared active array, locks the controls and starts a 65 ms timer. Each tick advances the
 * animation frame of the active cards. On the ninth tick FinishRoll stops the timer, gives each
 * active card its value, forms a percentile when d10 and d% rolled together, and unlocks the
 * controls. While the timer is enabled, any new roll request is ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Media;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;

public static class DiceMath
{
    /// <summary>
    /// One shared generator supplies the random bytes for every roll.
    /// </summary>
    private static readonly RandomNumberGenerator Rng = RandomNumberGenerator.Create();

    // Uniform whole number 1..sides, using rejection sampling to avoid modulo bias.
    public static int Roll(int sides)
    {
        // A sides value of zero would also divide by zero in the bound below, so anything under 1
        // is rejected first.
        if (sides < 1)
        {
            throw new ArgumentOutOfRangeException("sides");
        }

        byte[] bytes = new byte[4];
        uint value;
        // The largest multiple of sides not above 2^32, held in a ulong so 2^32 fits; for sides =
        // 6 it is 715827882 * 6 = 4294967292, so only the four highest 32-bit values are redrawn,
        // while sides = 1 never redraws.
        ulong maximum = ((ulong)uint.MaxValue + 1UL) / (uint)sides * (uint)sides;
        do
        {
            // Redraws are rare because fewer than sides of the 2^32 possible values are rejected.
            Rng.GetBytes(bytes);
            value = BitConverter.ToUInt32(bytes, 0);
        } while (value >= maximum);

        // The remainder is 0..sides-1, so adding 1 gives 1..sides with equal weight.
        return (int)(value % (uint)sides) + 1;
    }

    // d% yields 00-90; d10 yields 1-10. Together like normal dice: 30 and 7 = 37.
    public static int Percentile(int tens, int units)
    {
        // units % 10 turns a d10 result of 10 into the zero digit, and tens is a multiple of 10
        // from 0 to 90; for example, 90 and 10 give 90, and 0 and 7 give 7.
        int total = tens + (units % 10);
        // Only the 00 and 10 pair sums to 0, which is read as 100, so results run from 1 to 100.
        return total == 0 ? 100 : total;
    }
}

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        // Any failure of the native DPI call is swallowed so startup goes on without it.
        try { SetProcessDPIAware(); } catch { }
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        // Run blocks until the table form closes.
        Application.Run(new TableForm());
    }

    [DllImport("user32.dll")]
    private static extern bool SetProcessDPIAware();
}

/// <summary>
/// Owner-drawn flat button; Primary picks the bright gold gradient and dark ivory-on-brown
/// otherwise.
/// </summary>
internal sealed class GoldButton : Button
{
    public bool Primary;
    public GoldButton(string text)
    {
        Text = text; FlatStyle = FlatStyle.Flat; FlatAppearance.BorderSize = 0;
        Cursor = Cursors.Hand;
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias;
        Rectangle r = new Rectangle(1, 1, Width - 3, Height - 3);
        // Hover is judged from the cursor position at the moment of painting, not from tracked
        // mouse events.
        bool hot = ClientRectangle.Contains(PointToClient(Cursor.Position));
        Color top = Primary ? Color.FromArgb(218, 179, 95) : Color.FromArgb(83, 70, 44);
        Color bottom = Primary ? Color.FromArgb(151, 110, 41) : Color.FromArgb(34, 30, 24);
        // The disabled colors override both the Primary colors and the hover lightening.
        if (!Enabled) { top = Color.FromArgb(70, 71, 66); bottom = Color.FromArgb(33, 38, 35); }
        else if (hot) top = ControlPaint.Light(top);
        // An angle of 90 degrees runs the gradient from top down to bottom.
        using (LinearGradientBrush b = new LinearGradientBrush(r, top, bottom, 90f)) g.FillRectangle(b, r);
        using (Pen p = new Pen(Enabled ? TableForm.Gold : Color.DimGray, 1.5f)) g.DrawRectangle(p, r);
        TextRenderer.DrawText(g, Text, Font, r, Primary ? Color.FromArgb(31, 27, 18) : TableForm.Ivory,
            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        if (Focused) ControlPaint.DrawFocusRectangle(g, new Rectangle(5, 5, Width - 10, Height - 10));
    }
}

/// <summary>
/// One die card: a checkbox for inclusion in group rolls, its own Roll button, and a painted die
/// whose face follows the Rolling, Frame and Value fields that TableForm sets.
/// </summary>
internal sealed class DieCard : Control
{
    public readonly int Sides;
    /// <summary>
    /// Tens marks the d% card, whose values are multiples of 10 shown with two digits.
    /// </summary>
    public readonly bool Tens;
    public readonly CheckBox Selected = new CheckBox();
    public readonly GoldButton RollButton = new GoldButton("Roll");
    public bool Rolling;
    /// <summary>
    /// Null until the card's first roll, when the dash placeholder is shown.
    /// </summary>
    public int? Value { get; set; }
    /// <summary>
    /// Animation counter written by the form's timer; it matters only while Rolling is true.
    /// </summary>
    public int Frame;
    private readonly Color jewel;
    private readonly string label;

    public DieCard(int sides, string title, Color color, bool tens)
    {
        Sides = sides; label = title; jewel = color; Tens = tens;
        // Double-buffered user painting avoids flicker during animation, and ResizeRedraw repaints
        // the whole card when it changes size.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        BackColor = Color.FromArgb(9, 39, 40);
        // Cards start checked, so a first group roll includes every die.
        Selected.Text = title; Selected.Checked = true; Selected.ForeColor = TableForm.Ivory; Selected.BackColor = BackColor;
        Selected.AutoSize = false; Selected.TextAlign = ContentAlignment.MiddleCenter;
        Selected.CheckAlign = ContentAlignment.MiddleLeft;
        Selected.AccessibleName = "Include " + title; Selected.Cursor = Cursors.Hand;
        // Repainting on toggle updates the border color that shows the checked state.
        Selected.CheckedChanged += delegate { Invalidate(); };
        RollButton.AccessibleName = "Roll " + title;
        // The card does not roll itself; it raises RollRequested and leaves the roll to its owner.
        RollButton.Click += delegate { if (RollRequested != null) RollRequested(this, EventArgs.Empty); };
        Controls.Add(Selected); Controls.Add(RollButton);
    }
    public event EventHandler RollRequested;
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (Selected == null) return;
        // Sizes scale from a 250-pixel-wide card, e.g. width 200 gives a 14.4-point checkbox font,
        // and the 12-point floor takes over below about 167 pixels.
        float scale = Width / 250f;
        Selected.SetBounds((int)(Width * .30f), 10, (int)(Width * .40f), Math.Max(27, (int)(Height * .115f)));
        ReplaceFont(Selected, Math.Max(12f, 18f * scale), FontStyle.Bold);
        // The Roll button spans the middle 54% of the width, starting 83% of the way down.
        RollButton.SetBounds((int)(Width * .23f), (int)(Height * .83f), (int)(Width * .54f), (int)(Height * .125f));
        ReplaceFont(RollButton, Math.Max(10f, 14f * scale), FontStyle.Regular);
    }
    private static void ReplaceFont(Control item, float size, FontStyle style)
    {
        // The replaced font is disposed to free its handle, except Control.DefaultFont, which is
        // shared across controls.
        Font old = item.Font; item.Font = new Font("Georgia", size, style);
        if (!ReferenceEquals(old, Control.DefaultFont)) old.Dispose();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias;
        using (LinearGradientBrush bg = new LinearGradientBrush(ClientRectangle, Color.FromArgb(13, 53, 53), Color.FromArgb(4, 27, 30), 65f))
            g.FillRectangle(bg, ClientRectangle);
        // A gold border marks an included card, grey-green an excluded one.
        using (Pen gold = new Pen(Selected.Checked ? TableForm.Gold : Color.FromArgb(82, 91, 77), 1.4f))
        {
            g.DrawRectangle(gold, 2, 2, Width - 5, Height - 5);
            g.DrawRectangle(gold, 6, 6, Width - 13, Height - 13);
            // Corner rivets inset 12 px: i = 0 top-left, 1 top-right, 2 bottom-left, 3
            // bottom-right.
            for (int i = 0; i < 4; i++)
            {
                float x = i % 2 == 0 ? 12 : Width - 12, y = i < 2 ? 12 : Height - 12;
                g.DrawEllipse(gold, x - 3, y - 3, 6, 6);
            }
        }
        float cx = Width / 2f;
        float cy = Height * .435f;
        // The radius is capped by both width and height so the die fits any card shape.
        float r = Math.Min(Width * .32f, Height * .255f);
        using (SolidBrush shadow = new SolidBrush(Color.FromArgb(85, 0, 0, 0)))
            g.FillEllipse(shadow, cx - r * .8f, cy + r * .75f, r * 1.6f, r * .28f);
        DrawDie(g, cx, cy, r);
        // d% results print with two digits, so a zero reads as "00".
        string text = Rolling ? "Rolling…" : (Value.HasValue ? "Result: " + (Tens ? Value.Value.ToString("00") : Value.Value.ToString()) : "Result: —");
        using (Font f = new Font("Georgia", Math.Max(12f, Width * .074f), FontStyle.Bold))
        using (SolidBrush textBrush = new SolidBrush(TableForm.Ivory))
        using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            g.DrawString(text, f, textBrush, new RectangleF(5, Height * .705f, Width - 10, Height * .115f), sf);
    }

    private void DrawDie(Graphics g, float cx, float cy, float r)
    {
        // Vertex count of the outline: 3 for d4, 6 for d6, 4 for d8, 10 for d12, and 6 for any
        // other sides value, d20 and d10 included.
        int n = Sides == 4 ? 3 : Sides == 6 ? 6 : Sides == 8 ? 4 : Sides == 12 ? 10 : 6;
        PointF[] pts = new PointF[n];
        // Angles are in degrees with y pointing down, so -90 is straight up.
        float start = Sides == 6 ? -30f : -90f;
        for (int i = 0; i < n; i++)
        {
            // Vertices are spaced 360/n apart; with n = 4 they fall at -90, 0, 90 and 180, giving
            // top, right, bottom and left.
            double a = (start + i * 360.0 / n) * Math.PI / 180.0;
            pts[i] = new PointF(cx + (float)(Math.Cos(a) * r), cy + (float)(Math.Sin(a) * r));
        }
        // Both the d10 and the d% card have 10 sides and take this six-point outline.
        if (Sides == 10)
            pts = new PointF[] { new PointF(cx, cy - r), new PointF(cx + r * .84f, cy + r * .48f), new PointF(cx + r * .48f, cy + r * .82f),
                                 new PointF(cx, cy + r), new PointF(cx - r * .48f, cy + r * .82f), new PointF(cx - r * .84f, cy + r * .48f) };
        // Every facet triangle wraps its last edge back to pts[0] through the modulo, so n must
        // match pts.Length. The d10 replacement also has 6 points.
        using (LinearGradientBrush b = new LinearGradientBrush(new RectangleF(cx - r, cy - r, r * 2, r * 2),
            ControlPaint.Light(jewel), ControlPaint.Dark(jewel, .65f), 65f))
            g.FillPolygon(b, pts);
        // Faceted triangles from the center, giving a jewel cross-section.
        PointF center = new PointF(cx, cy - r * .02f);
        // Alternating light and dark triangles between center and rim give the faceted look.
        for (int i = 0; i < n; i++)
        {
            PointF[] tri = new PointF[] { center, pts[i], pts[(i + 1) % n] };
            using (SolidBrush highlight = new SolidBrush(i % 2 == 0 ? Color.FromArgb(30, 255, 255, 255) : Color.FromArgb(42, 0, 0, 0)))
                g.FillPolygon(highlight, tri);
            using (Pen facet = new Pen(Color.FromArgb(105, 229, 238, 231), 1f)) g.DrawPolygon(facet, tri);
        }
        using (Pen rim = new Pen(ControlPaint.Light(jewel), 2f)) g.DrawPolygon(rim, pts);
        // A pentagon at 53% of the radius forms the inner face behind the number.
        PointF[] inner = new PointF[5];
        for (int i = 0; i < 5; i++)
        {
            double a = (-90 + i * 72) * Math.PI / 180.0; inner[i] = new PointF(cx + (float)(Math.Cos(a) * r * .53f), cy + (float)(Math.Sin(a) * r * .53f));
        }
        using (SolidBrush glint = new SolidBrush(Color.FromArgb(125, ControlPaint.Dark(jewel)))) g.FillPolygon(glint, inner);
        using (Pen glintLine = new Pen(Color.FromArgb(100, 255, 239, 179))) g.DrawPolygon(glintLine, inner);
        // While rolling, the face shows a placeholder from Frame: d6 at Frame 7 shows 7 % 6 + 1 =
        // 2, and d% shows (Frame % 10) * 10; before any roll it shows the card label.
        string text = Rolling ? (Tens ? ((Frame % 10) * 10).ToString("00") : (Frame % Sides + 1).ToString()) : (Value.HasValue ? (Tens ? Value.Value.ToString("00") : Value.Value.ToString()) : label);
        // Pixel units tie the number size to the die radius.
        using (Font f = new Font("Georgia", r * .43f, FontStyle.Bold, GraphicsUnit.Pixel))
        using (SolidBrush valueBrush = new SolidBrush(Color.FromArgb(255, 240, 190)))
        using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            g.DrawString(text, f, valueBrush, new RectangleF(cx - r, cy - r * .5f, r * 2, r), sf);
    }
}

/// <summary>
/// Seven embedded sounds, picked by how many dice are in a roll; the set is loaded all at once or
/// not at all.
/// </summary>
internal sealed class DiceSounds : IDisposable
{
    /// <summary>
    /// The player last started, kept so Stop can halt it.
    /// </summary>
    private SoundPlayer current;
    private readonly SoundPlayer[] players = new SoundPlayer[7];
    private readonly Stream[] streams = new Stream[7];
    public bool Available { get; private set; }

    public DiceSounds()
    {
        try
        {
            for (int i = 0; i < players.Length; i++)
            {
                streams[i] = Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream("DiceTable.Sounds.roll" + (i + 1) + ".wav");
                if (streams[i] == null)
                {
                    // One missing clip goes to the catch, where Dispose releases those already
                    // loaded and leaves Available false.
                    throw new InvalidOperationException("Missing dice sound.");
                }
                players[i] = new SoundPlayer(streams[i]);
                // Loading up front means Play does not wait to read the stream.
                players[i].Load();
            }
            Available = true;
        }
        catch (Exception)
        {
            Dispose();
        }
    }

    public void Play(int count)
    {
        // Unavailable sound or a count outside 1..7 simply plays nothing.
        if (!Available || count < 1 || count > players.Length)
        {
            return;
        }

        try
        {
            // Stopping first keeps only one clip playing at a time.
            Stop();
            current = players[count - 1];
            current.Play();
        }
        catch (Exception)
        {
            // A failed play turns sound off for the rest of this instance; the form then shows it
            // as unavailable.
            Available = false;
            Stop();
        }
    }

    public void Stop()
    {
        if (current == null)
        {
            return;
        }

        // Errors from stopping are ignored, and current is cleared either way.
        try { current.Stop(); } catch (Exception) { }
        current = null;
    }

    public void Dispose()
    {
        // Slots are set to null as they are released, so a second call, such as after a failed
        // constructor, skips them.
        Stop();
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] != null)
            {
                players[i].Dispose();
                players[i] = null;
            }
            if (streams[i] != null)
            {
                streams[i].Dispose();
                streams[i] = null;
            }
        }
        Available = false;
    }
}

internal sealed class TableForm : Form
{
    public static readonly Color Gold = Color.FromArgb(196, 160, 86);
    public static readonly Color Ivory = Color.FromArgb(245, 234, 206);
    /// <summary>
    /// The order of dice is fixed: index 2 is d10 and index 3 is d%, which the percentile logic
    /// relies on.
    /// </summary>
    private readonly DieCard[] dice;
    private readonly GoldButton all = new GoldButton("Select All"), clear = new GoldButton("Clear Selection"), roll = new GoldButton("ROLL SELECTED");
    private readonly Label pct = new Label(), hint = new Label();
    private readonly Timer timer = new Timer();
    /// <summary>
    /// ticks counts timer ticks in the current roll; percentile stays null until d10 and d% roll
    /// together.
    /// </summary>
    private int ticks; private int? percentile;
    /// <summary>
    /// Indexes in the current roll, cleared at the start of each roll and read by the timer and
    /// FinishRoll.
    /// </summary>
    private bool[] active = new bool[7];
    private readonly DiceSounds sounds = new DiceSounds();
    private readonly GoldButton soundButton = new GoldButton("Sound: On");
    private bool soundEnabled = true;
    private readonly ToolTip tips = new ToolTip();

    public TableForm()
    {
        Text = "Dice Table — Jordan Vale";
        ClientSize = new Size(1200, 800); MinimumSize = new Size(920, 660);
        StartPosition = FormStartPosition.CenterScreen;
        BackColor = Color.FromArgb(7, 34, 36);
        // KeyPreview lets the form see Ctrl+Enter before the focused child does; scaling is off
        // because Arrange sizes everything from the client size.
        KeyPreview = true; AutoScaleMode = AutoScaleMode.None;
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        try { Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath); } catch { }
        dice = new DieCard[7] {
            new DieCard(20, "d20", Color.FromArgb(170, 35, 39), false), new DieCard(12, "d12", Color.FromArgb(35, 78, 175), false),
            new DieCard(10, "d10", Color.FromArgb(17, 139, 95), false), new DieCard(10, "d%", Color.FromArgb(151, 35, 146), true),
            new DieCard(8, "d8", Color.FromArgb(117, 57, 177), false), new DieCard(6, "d6", Color.FromArgb(205, 137, 25), false), new DieCard(4, "d4", Color.FromArgb(25, 153, 192), false) };
        for (int i = 0; i < dice.Length; i++)
        {
            int index = i; Controls.Add(dice[i]);
            // The copy gives each handler its own index, since the loop variable is shared by all
            // iterations.
            dice[i].RollRequested += delegate { StartRoll(new int[] { index }); };
            dice[i].Selected.CheckedChanged += delegate { UpdateRollButton(); };
        }
        all.Click += delegate { foreach (DieCard item in dice) item.Selected.Checked = true; };
        clear.Click += delegate { foreach (DieCard item in dice) item.Selected.Checked = false; };
        roll.Primary = true; roll.Click += delegate { RollSelected(); };
        foreach (GoldButton b in new GoldButton[] { all, clear, roll }) { b.Font = new Font("Georgia", 13, FontStyle.Bold); Controls.Add(b); }
        pct.ForeColor = Ivory; pct.BackColor = BackColor; pct.TextAlign = ContentAlignment.MiddleCenter;
        pct.Font = new Font("Georgia", 16, FontStyle.Bold);
        hint.ForeColor = Color.FromArgb(215, 204, 174); hint.BackColor = BackColor; hint.TextAlign = ContentAlignment.MiddleCenter; hint.Font = new Font("Segoe UI", 9);
        Controls.Add(pct); Controls.Add(hint); SetPercentile();
        soundButton.Font = new Font("Segoe UI", 10, FontStyle.Bold);
        soundButton.AccessibleName = "Turn dice sound off";
        // Turning sound off also cuts a clip that is already playing.
        soundButton.Click += delegate { soundEnabled = !soundEnabled; if (!soundEnabled) sounds.Stop(); UpdateSoundButton(); };
        Controls.Add(soundButton);
        UpdateSoundButton();
        tips.SetToolTip(soundButton, "Turn the dice-rolling sound on or off.");
        tips.SetToolTip(dice[2], "d10 rolls 1–10 on its own. In a percentile pair, 10 supplies the zero digit.");
        tips.SetToolTip(dice[3], "d% rolls 00, 10, 20 … 90. Roll together with d10 for 1–100.");
        tips.SetToolTip(roll, "Roll the checked dice (Ctrl+Enter)");
        // Nine ticks at 65 ms make an animation of about 585 ms.
        timer.Interval = 65; timer.Tick += delegate {
            ticks++;
            // Each tick moves a die's frame by 3 and offsets dice by index; at tick 2 the d6
            // (index 5) gets Frame 11 and shows 11 % 6 + 1 = 6.
            for (int i = 0; i < dice.Length; i++) if (active[i]) { dice[i].Frame = ticks * 3 + i; dice[i].Invalidate(); }
            if (ticks >= 9) FinishRoll();
        };
        // SuppressKeyPress keeps the Enter from also reaching the focused control.
        KeyDown += delegate(object sender, KeyEventArgs e) { if (e.Control && e.KeyCode == Keys.Return) { RollSelected(); e.Handled = true; e.SuppressKeyPress = true; } };
        Resize += delegate { Arrange(); }; Arrange();
    }

    private void UpdateSoundButton()
    {
        // Once sound is unavailable the button is disabled, and no code path enables it again.
        if (!sounds.Available)
        {
            soundButton.Text = "Sound unavailable";
            soundButton.Enabled = false;
            soundButton.AccessibleName = "Dice sound unavailable";
            return;
        }
        soundButton.Text = soundEnabled ? "Sound: On" : "Sound: Off";
        soundButton.AccessibleName = soundEnabled ? "Turn dice sound off" : "Turn dice sound on";
    }

    private void UpdateRollButton()
    {
        if (dice == null) return;
        bool any = false; foreach (DieCard item in dice) any |= item.Selected.Checked;
        // Stays disabled during a roll even when boxes are checked.
        roll.Enabled = any && !timer.Enabled;
    }
    private void RollSelected()
    {
        List<int> selected = new List<int>();
        for (int i = 0; i < dice.Length; i++) if (dice[i].Selected.Checked) selected.Add(i);
        StartRoll(selected.ToArray());
    }
    private void StartRoll(int[] indexes)
    {
        // The running timer serves as the roll-in-progress flag, so requests during the animation
        // or with no dice are dropped.
        if (timer.Enabled || indexes.Length == 0) return;
        Array.Clear(active, 0, active.Length);
        foreach (int i in indexes) { active[i] = true; dice[i].Rolling = true; }
        // Rolling either half of the pair clears the old percentile; a new one appears only if
        // both halves roll.
        if (active[2] || active[3]) { percentile = null; SetPercentile(); }
        foreach (DieCard item in dice)
        {
            // Every control is locked so the selection cannot change in the middle of the
            // animation.
            item.RollButton.Enabled = false;
            item.Selected.Enabled = false;
        }
        all.Enabled = clear.Enabled = roll.Enabled = false;
        ticks = 0; timer.Start();
        if (soundEnabled)
        {
            // The number of dice chooses the clip, and the button is refreshed in case playing
            // failed and marked sound unavailable.
            sounds.Play(indexes.Length);
            UpdateSoundButton();
        }
    }
    private void FinishRoll()
    {
        timer.Stop();
        // The d% card gets (1..10 - 1) * 10, i.e. 0..90 in steps of 10, and each other card gets
        // 1..Sides.
        for (int i = 0; i < dice.Length; i++) if (active[i]) { dice[i].Value = dice[i].Tens ? (DiceMath.Roll(10) - 1) * 10 : DiceMath.Roll(dice[i].Sides); dice[i].Rolling = false; dice[i].Invalidate(); }
        foreach (DieCard item in dice)
        {
            item.RollButton.Enabled = true;
            item.Selected.Enabled = true;
        }
        // Both values were just set above; for example, d% 00 with d10 10 gives 100.
        if (active[2] && active[3]) percentile = DiceMath.Percentile(dice[3].Value.Value, dice[2].Value.Value);
        SetPercentile(); all.Enabled = clear.Enabled = true;
        UpdateRollButton();
    }
    private void SetPercentile() { pct.Text = "Percentile: " + (percentile.HasValue ? percentile.Value.ToString() : "—"); hint.Text = percentile.HasValue ? "d% + d10 • 00 + 0 = 100" : "Roll d10 and d% together for 1–100"; }
    private void Arrange()
    {
        if (dice == null) return;
        int w = ClientSize.Width, h = ClientSize.Height;
        soundButton.SetBounds(w - 180, 36, 150, 34);
        // Margin and gap grow with width above their floors, and a 98-pixel band is kept at the
        // bottom for the buttons.
        int margin = Math.Max(20, w / 28), gap = Math.Max(14, w / 60), top = Math.Max(98, h / 7), bottom = 98;
        // Four cards per row; at 1200x800, margin 42, gap 20 and top 114 give cards of 264 by 274.
        int cardW = (w - margin * 2 - gap * 3) / 4, cardH = (h - top - bottom - gap - 20) / 2;
        for (int i = 0; i < 4; i++) dice[i].SetBounds(margin + i * (cardW + gap), top, cardW, cardH);
        // The lower row of three is centered; at 1200 wide it starts at (1200 - 832) / 2 = 184.
        int lowerStart = (w - (cardW * 3 + gap * 2)) / 2;
        for (int i = 4; i < dice.Length; i++) dice[i].SetBounds(lowerStart + (i - 4) * (cardW + gap), top + cardH + gap, cardW, cardH);
        int y = h - 76; int half = (int)(w * .15);
        all.SetBounds(margin, y, half, 44); clear.SetBounds(margin + half + 12, y, half, 44);
        roll.SetBounds((int)(w * .395), y, (int)(w * .29), 48);
        pct.SetBounds((int)(w * .71), y - 2, (int)(w * .265), 34);
        hint.SetBounds((int)(w * .70), y + 32, (int)(w * .28), 27);
        // Repaints the frame and title, which are drawn from the client size.
        Invalidate();
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e); Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias;
        using (LinearGradientBrush bg = new LinearGradientBrush(ClientRectangle, Color.FromArgb(12, 48, 48), Color.FromArgb(3, 24, 29), 90f)) g.FillRectangle(bg, ClientRectangle);
        // A 10-pixel brown frame, then a gold rule inside it and a gold line above the button
        // band.
        using (Pen frame = new Pen(Color.FromArgb(85, 53, 26), 10f)) g.DrawRectangle(frame, 5, 5, ClientSize.Width - 10, ClientSize.Height - 10);
        using (Pen gold = new Pen(Gold, 1f)) { g.DrawRectangle(gold, 11, 11, ClientSize.Width - 23, ClientSize.Height - 23); g.DrawLine(gold, 22, ClientSize.Height - 94, ClientSize.Width - 22, ClientSize.Height - 94); }
        using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center })
        using (SolidBrush ivory = new SolidBrush(Ivory))
        {
            // The title font shrinks with height and is capped at 37 points.
            using (Font title = new Font("Georgia", Math.Min(37, ClientSize.Height * .047f), FontStyle.Bold))
                g.DrawString("DICE TABLE", title, ivory, new RectangleF(10, 18, ClientSize.Width - 20, 62), center);
            using (Font name = new Font("Georgia", 13)) g.DrawString("Created by Jordan Vale", name, ivory, new RectangleF(10, Math.Max(69, ClientSize.Height * .090f), ClientSize.Width - 20, 26), center);
        }
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposing sounds also stops any clip and releases the embedded streams.
            timer.Dispose(); tips.Dispose(); sounds.Dispose();
        }
        base.Dispose(disposing);
    }
}
