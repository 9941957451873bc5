using UnityEngine;

public class NodeAutoRotate : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per second; deltaTime keeps it independent of frame rate.
        transform.Rotate(Vector3.back,Time.deltaTime * speed,Space.Self);
    }
}
