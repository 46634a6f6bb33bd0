using System.Net;

namespace WinFormCCCextLib
{
    /// <summary>
    /// Field box of four 0–255 fields for a dotted IPv4 address; IpChanged is raised on every
    /// change of a field.
    /// </summary>
    public class FENSALIX_IPv4AddressBox : FENSALIX_FieldBox
    {
        public event EventHandler IpChanged = default!;

        public FENSALIX_IPv4AddressBox() : base()
        {
            TextChanged += (sender, e) => IpChanged?.Invoke(this, e);
        }

        /// <summary>
        /// True when every field holds a number and the dotted text is an IPv4 address.
        /// </summary>
        public bool IsRealIP => !IsEmpty && IPAddress.TryParse(Text, out var ip)
                                && ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;
    }
}
