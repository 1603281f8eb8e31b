// Stand-in for DevExpress skinning (DevExpress.Skins, DevExpress.UserSkins): no skins here, the calls do nothing.
namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static void EnableFormSkins() { }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static void Register() { }
    }
}
