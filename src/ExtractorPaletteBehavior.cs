/*
 * Opens a result compartment that spawns a pearl into its holder for a correct recipe, or a skull
 * for a wrong one, and closes once the object is taken. Both Open methods fill the holder, play
 * the open animation and set isWaitingForHolder, which Update polls until heldObject becomes null.
 */
using UnityEngine;

public class ExtractorPaletteBehavior : MonoBehaviour
{

    [HideInInspector] private Animator anim;
    public ObjectHolder holder;

    public GameObject skull;
    public GameObject pearl;

    private bool isWaitingForHolder;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isWaitingForHolder)
        {
            if (holder.heldObject == null)
            {
                isWaitingForHolder = false;
                anim.SetBool("isOpen", false);
            }
        }
    }

    public void OpenVictory()
    {
        // The spawned object is parented to the holder and linked both ways, so holder and object
        // refer to each other as if it had been placed there.
        holder.heldObject = Instantiate(pearl, holder.transform).GetComponent<HeldObject>();
        holder.heldObject.holder = holder;
        holder.holdsObject = true;
        print("Open with correct recipe");
        anim.SetBool("isOpen",true);
        isWaitingForHolder = true;
        // Only the correct path reports victory to the GameManager singleton.
        GameManager.Instance.Victory();

    }
    public void OpenDefeat()
    {
        holder.heldObject = Instantiate(skull, holder.transform).GetComponent<HeldObject>();
        holder.heldObject.holder = holder;
        holder.holdsObject = true;
        print("Open with wrong recipe");
        anim.SetBool("isOpen", true);
        isWaitingForHolder = true;
    }
}
