/*
 * Launches a fruit slice in staged impulses and settles every sibling slice once it lands on
 * another slice. Each ApplyStep method resets the body to its parent's origin, makes it dynamic
 * and gives it a short, damped kick. 0.4 seconds later the matching putBackStep restores normal
 * time scale, clears drag and adds the real impulse. The rb field is assigned only by these Apply
 * methods, so one of them must run before OnCollisionEnter fires.
 */
using UnityEngine;

public class ApplyForce : MonoBehaviour
{

    Rigidbody rb;
    public void ApplyStep1Force()
    {
       
        rb = GetComponent<Rigidbody>();
        gameObject.transform.localPosition = Vector3.zero;
        rb.velocity = Vector3.zero;
       
        rb.isKinematic = false;
        // High drag damps this 10-unit kick quickly; the larger impulse comes from putBackStep1
        // after velocity is zeroed again.
        rb.drag = 30f;
        rb.AddRelativeForce(Vector3.up * 10f, ForceMode.Impulse);

        // Invoke finds the method by its string name, so renaming putBackStep1 silently stops the
        // second impulse.
        Invoke("putBackStep1", 0.4f);
    }
    void putBackStep1() {
        Time.timeScale = 1f;
        rb.velocity = Vector3.zero;
        rb.drag = 0f;
        // The impulses grow by step: 20, 25, 30 and 35 for steps 1 to 4.
        rb.AddRelativeForce(Vector3.up * 20f, ForceMode.Impulse);

    }


    public void ApplyStep2Force()
    {

        rb = GetComponent<Rigidbody>();
        gameObject.transform.localPosition = Vector3.zero;
        rb.velocity = Vector3.zero;

        rb.isKinematic = false;
        rb.drag = 30f;
        rb.AddRelativeForce(Vector3.up * 10f, ForceMode.Impulse);

        Invoke("putBackStep2", 0.4f);
    }
    void putBackStep2()
    {
        Time.timeScale = 1f;
        rb.velocity = Vector3.zero;
        rb.drag = 0f;
        rb.AddRelativeForce(Vector3.up * 25f, ForceMode.Impulse);

    }

    public void ApplyStep3Force()
    {

        rb = GetComponent<Rigidbody>();
        gameObject.transform.localPosition = Vector3.zero;
        rb.velocity = Vector3.zero;

        rb.isKinematic = false;
        rb.drag = 30f;
        rb.AddRelativeForce(Vector3.up * 10f, ForceMode.Impulse);

        Invoke("putBackStep3", 0.4f);
    }
    void putBackStep3()
    {
        Time.timeScale = 1f;
        rb.velocity = Vector3.zero;
        rb.drag = 0f;
        rb.AddRelativeForce(Vector3.up * 30f, ForceMode.Impulse);

    }

    public void ApplyStep4Force()
    {

        rb = GetComponent<Rigidbody>();
        gameObject.transform.localPosition = Vector3.zero;

        rb.isKinematic = false;
        rb.drag = 30f;
        rb.AddRelativeForce(Vector3.up * 10f, ForceMode.Impulse);

        Invoke("putBackStep4", 0.4f);
    }
    void putBackStep4()
    {
        Time.timeScale = 1f;
        rb.velocity = Vector3.zero;
        rb.drag = 0f;
        rb.AddRelativeForce(Vector3.up * 35f, ForceMode.Impulse);

    }

    public void ApplyStep5Force()
    {

        rb = GetComponent<Rigidbody>();
        gameObject.transform.localPosition = Vector3.zero;

        rb.isKinematic = false;
        rb.drag = 30f;
        rb.AddRelativeForce(Vector3.up * 30f, ForceMode.Impulse);

        Invoke("putBackStep5", 0.4f);
    }
    public void putBackStep5()
    {
        Time.timeScale = 1f;
        rb.velocity = Vector3.zero;
        rb.drag = 10f;

        // Step 5 makes the collider solid and pushes down with drag 10, so the slice falls and can
        // collide with a fruitSlice below.
        gameObject.GetComponent<BoxCollider>().isTrigger = false;

        rb.AddRelativeForce(Vector3.down * 25f, ForceMode.Impulse);

    }


    public void ApplyDeathForce()
    {

        rb = GetComponent<Rigidbody>();gameObject.transform.localPosition = Vector3.zero;
        rb.velocity = Vector3.zero;

        rb.isKinematic = false;
        rb.useGravity = true;
        // Death is one small up-and-forward impulse under gravity, with no delayed second step.
        rb.AddRelativeForce(Vector3.up * 2f  + Vector3.forward * 2f, ForceMode.Impulse);



 

    } 

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "fruitSlice")
        {

            // Freezes the slice and turns its collider back into a trigger, so it no longer
            // collides physically.
            rb.drag = 0;
            rb.velocity = Vector3.zero;
            
            rb.isKinematic = true;

            gameObject.GetComponent<BoxCollider>().isTrigger = true;
            setAllSlicesPositions();
            transform.GetChild(0).gameObject.SetActive(true);
        }

    }

    public void setAllSlicesPositions() {
        int counter = 0;
        // Iterates every child of the parent, this slice included, and each child needs a
        // MeshRenderer, an ApplyForce and a Rigidbody. The Z rotation steps by 45 degrees in
        // sibling order: the first gets 0, the third 90 and the eighth 315.
        foreach (Transform t in gameObject.transform.parent)
        {
            
            t.transform.GetComponent<MeshRenderer>().material = LevelManager.instance.getSliceMaterial();
            t.transform.localPosition = Vector3.zero;
            t.transform.GetComponent<ApplyForce>().enabled = false;
            t.transform.GetComponent<Rigidbody>().isKinematic = true;
            t.transform.GetComponent<Rigidbody>().useGravity = false;
            t.transform.localEulerAngles = new Vector3(-90, 0, counter);

            counter = counter + 45;

        }
    }



}
