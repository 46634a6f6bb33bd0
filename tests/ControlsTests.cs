/*
 * Checks the number and address boxes on their own, without a form: parsing of set text, clamping
 * to range, hex mode and which keys get through.
 */
using WinFormCCCextLib;
using Xunit;

public class ControlsTests
{
    class ProbeBox : FENSALIX_NumberBox
    {
        /// <summary>
        /// Calls the protected OnKeyPress and reports a key as accepted when the box leaves Handled
        /// false.
        /// </summary>
        public bool Takes(char c)
        {
            var e = new KeyPressEventArgs(c);
            OnKeyPress(e);
            return !e.Handled;
        }
    }

    [Fact]
    public void NumberBox_ParsesDecimalAndHexAndKeepsRange()
    {
        using var box = new ProbeBox { Minimum = 0, Maximum = 255 };
        box.Text = "200";
        Assert.Equal(200m, box.Value);
        box.Text = "300";
        // 300 lies above Maximum 255 and is clamped to it.
        Assert.Equal(255m, box.Value);
        Assert.True(box.Takes('7'));
        Assert.False(box.Takes('a'));
        Assert.False(box.Takes('-'));

        box.Hexadecimal = true;
        box.Text = "1F";
        Assert.Equal(31m, box.Value);
        Assert.True(box.Takes('a'));
        box.Value = 1000;
        // 1000 clamps to 255, shown in hex as FF.
        Assert.Equal("FF", box.Text);
    }

    [Fact]
    public void DoubleNumberBox_ParsesAndKeepsRange()
    {
        using var box = new FENSALIX_DoubleNumberBox { DecimalPlaces = 3, Minimum = -10, Maximum = 1e30 };
        int changes = 0;
        box.ValueChanged += (s, e) => changes++;
        // Formatted with the current culture so the decimal separator is the one the box parses.
        box.Text = (2.5).ToString(System.Globalization.CultureInfo.CurrentCulture);
        Assert.Equal(2.5, box.Value);
        box.Value = -20;
        Assert.Equal(-10, box.Value);
        box.Text = "5e29";
        Assert.Equal(5e29, box.Value);
        // Three sets of distinct values, three ValueChanged events.
        Assert.Equal(3, changes);
    }

    [Fact]
    public void IPv4AddressBox_TellsValidFromInvalid()
    {
        using var box = new FENSALIX_IPv4AddressBox();
        int changes = 0;
        box.IpChanged += (s, e) => changes++;
        box.Text = "192.168.1.20";
        Assert.True(box.IsRealIP);
        Assert.Equal("192.168.1.20", box.Text);
        Assert.True(changes > 0);

        box.Text = "10.1";
        Assert.False(box.IsRealIP);
        box.Text = "10.1.300.4";
        // An octet above 255 is clamped to 255.
        Assert.Equal("10.1.255.4", box.Text);
    }
}
