// Stand-in for the EasyTween UI animation asset: it animates nothing and only keeps whether its
// object is open.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public bool open;

    public void OpenCloseObjectAnimation()
    {
        open = !open;
    }
}
