// Stand-in for Unity IAP (billing): the IAP object's component. It sells nothing; no purchase is ever made.
namespace UnityEngine.Purchasing
{
    public class IAPListener : MonoBehaviour
    {
    }
}
