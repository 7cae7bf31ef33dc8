using UnityEngine;

public class FirstBuyDiamond : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Close() {
        // Removes the whole GameObject, not only this component, at frame end.
        Destroy(this.gameObject);
    }
}
