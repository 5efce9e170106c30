using UnityEngine;

public class MoveBox : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Seleceting()
    {
        transform.localPosition = new Vector3(Input.mousePosition.x - Screen.width / 2, transform.localPosition.y, transform.localPosition.z);
    }
}
