/*
 * xUnit tests that drive a real, shown TableForm through its controls, plus direct tests of the
 * DiceMath helpers. Each test gets a fresh form from the constructor, which also collects the
 * DieCard controls. Helpers find controls by their visible text, set the checkboxes and send
 * Ctrl+Enter to the form. A roll finishes on the form's timer, so tests call Settle before reading
 * results.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class TableFormTests : IDisposable
{
    private readonly TableForm form = new TableForm();
    /// <summary>
    /// Captured once, in the form's control order; the first test relies on that order matching the
    /// titles.
    /// </summary>
    private readonly DieCard[] cards;

    public TableFormTests()
    {
        form.Show();
        cards = form.Controls.OfType<DieCard>().ToArray();
    }

    public void Dispose() { form.Dispose(); }

    /// <summary>
    /// Single throws when no card or more than one card has the title, so a missing or duplicate
    /// title fails the test.
    /// </summary>
    private DieCard Card(string title) { return cards.Single(c => c.Selected.Text == title); }
    private Button Button(string text) { return form.Controls.OfType<Button>().Single(b => b.Text == text); }
    private string Percentile() { return form.Controls.OfType<Label>().Single(l => l.Text.StartsWith("Percentile:")).Text; }

    private void Check(params string[] titles)
    {
        // Sets every card, unchecking those not listed, so an earlier selection does not carry
        // over.
        foreach (DieCard c in cards) c.Selected.Checked = titles.Contains(c.Selected.Text);
    }

    private void CtrlEnter()
    {
        // OnKeyDown is protected on Control, so reflection calls the form's handler directly
        // without needing focus or real keyboard input.
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(form, new object[] { new KeyEventArgs(Keys.Control | Keys.Enter) });
    }

    // The form's timer resolves a roll after about 0.6 s; pump messages until no card rolls.
    private void Settle()
    {
        Stopwatch watch = Stopwatch.StartNew();
        // The 5000 ms cap stops a stuck roll from hanging the test run, and the assertion below
        // turns it into a failure.
        do Application.DoEvents(); while (cards.Any(c => c.Rolling) && watch.ElapsedMilliseconds < 5000);
        Assert.DoesNotContain(cards, c => c.Rolling);
    }

    private void AssertRolled(params string[] titles)
    {
        foreach (DieCard c in cards)
        {
            // The Tens card must show 0 to 90, and other cards 1 to Sides; any unlisted card that
            // holds a value fails the test.
            if (titles.Contains(c.Selected.Text)) Assert.InRange(c.Value.Value, c.Tens ? 0 : 1, c.Tens ? 90 : c.Sides);
            else Assert.Null(c.Value);
        }
    }

    [Fact]
    public void StartShowsSevenCheckedCardsWithoutResults()
    {
        Assert.Equal(new[] { "d20", "d12", "d10", "d%", "d8", "d6", "d4" }, cards.Select(c => c.Selected.Text));
        Assert.All(cards, c => { Assert.True(c.Selected.Checked); Assert.Null(c.Value); });
        Assert.Equal("Percentile: —", Percentile());
    }

    [Fact]
    public void CardRollButtonRollsThatDieAlone()
    {
        Card("d12").RollButton.PerformClick();
        Settle();
        AssertRolled("d12");
    }

    [Fact]
    public void RollSelectedAndCtrlEnterRollOnlyCheckedDice()
    {
        Check("d8", "d4");
        Button("ROLL SELECTED").PerformClick();
        Settle();
        AssertRolled("d8", "d4");

        Check("d20");
        CtrlEnter();
        Settle();
        AssertRolled("d20", "d8", "d4");
    }

    [Fact]
    public void ClearSelectionDisablesRollingAndSelectAllRestoresIt()
    {
        Button("Clear Selection").PerformClick();
        Assert.All(cards, c => Assert.False(c.Selected.Checked));
        Assert.False(Button("ROLL SELECTED").Enabled);
        // With nothing checked, Ctrl+Enter must start no roll, so the checks that follow need no
        // Settle.
        CtrlEnter();
        Assert.True(Button("Select All").Enabled);
        Assert.DoesNotContain(cards, c => c.Rolling);
        AssertRolled();

        Button("Select All").PerformClick();
        Assert.All(cards, c => Assert.True(c.Selected.Checked));
        Assert.True(Button("ROLL SELECTED").Enabled);
    }

    [Fact]
    public void D10AndPercentDieTogetherGiveAPercentileThatD10AloneClears()
    {
        Check("d10", "d%");
        Button("ROLL SELECTED").PerformClick();
        Settle();
        // For example, tens 30 and units 7 should show "Percentile: 37".
        int tens = Card("d%").Value.Value, units = Card("d10").Value.Value;
        Assert.Equal(0, tens % 10);
        Assert.InRange(tens, 0, 90);
        int total = DiceMath.Percentile(tens, units);
        Assert.InRange(total, 1, 100);
        Assert.Equal("Percentile: " + total, Percentile());

        // Rolling the d10 alone leaves no matching tens roll, so the percentile label resets.
        Card("d10").RollButton.PerformClick();
        Settle();
        Assert.Equal("Percentile: —", Percentile());
    }

    [Fact]
    public void SoundButtonTogglesAndSurvivesARoll()
    {
        Button sound = Button("Sound: On");
        Assert.True(sound.Enabled);
        sound.PerformClick();
        Assert.Equal("Sound: Off", sound.Text);
        sound.PerformClick();
        Assert.Equal("Sound: On", sound.Text);

        Button("ROLL SELECTED").PerformClick();
        Settle();
        Assert.Equal("Sound: On", sound.Text);
    }
}

public class DiceMathTests
{
    [Fact]
    public void RollRefusesNoSidesAndStaysInRange()
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => DiceMath.Roll(0));
        Assert.Throws<ArgumentOutOfRangeException>(() => DiceMath.Roll(-6));
        foreach (int sides in new[] { 1, 4, 6, 20 })
            for (int i = 0; i < 500; i++) Assert.InRange(DiceMath.Roll(sides), 1, sides);
    }

    [Fact]
    public void PercentileReadsD10TenAsZeroAndDoubleZeroAsHundred()
    {
        Assert.Equal(37, DiceMath.Percentile(30, 7));
        // A d10 showing 10 counts as 0, so 30 with 10 gives 30, and 0 with 10 gives 100.
        Assert.Equal(30, DiceMath.Percentile(30, 10));
        Assert.Equal(100, DiceMath.Percentile(0, 10));
    }
}
