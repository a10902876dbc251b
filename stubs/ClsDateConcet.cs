// Stand-in for the registration service. The sources hold no registration scheme, key or record,
// so this check always answers false (unregistered), and nothing may make it answer true.
namespace 文件对比
{
    public class ClsDateConcet
    {
        public static bool checkRegist()
        {
            return false;
        }
    }
}
