/*
 * Closes a UI panel by firing its animator's back trigger, then destroying the panel object after
 * delay seconds.
 */
using System.Collections;
using UnityEngine;

public class Panel : MonoBehaviour
{
    [SerializeField] private float delay;
    [SerializeField] private Animator anim;


    public void ClosePanel()
    {
        anim.SetTrigger("back");
        StartCoroutine(CloseRutine());
    }

    private IEnumerator CloseRutine()
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
