// The resource ids that an Android build writes from Resources/: here the layouts MainActivity sets.
namespace EcoLimite.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f0b0000;
            public const int Toolbar = 0x7f0b0001;
        }
    }
}
