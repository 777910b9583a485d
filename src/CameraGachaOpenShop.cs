/*
 * Opens the item shop window from this object, reusing its InstantShop component or adding one if
 * none exists. The window receives the cancel and confirm callbacks, so callers learn which one
 * the player chose.
 */
using UnityEngine;

public class CameraGachaOpenShop : MonoBehaviour
{
    /**
     * アイテム確定時に表示するウインドウ	
     * */
    public GameObject itemWindowPrefab;  

    // Use this for initialization
    void Start() 
    {
    
    }
	
    // Update is called once per frame
    void Update()
    {
    
    }

    /**
     * 確認後にキャンセルしたかどうかを判定したいのでdelegateを使用
     * */
    public void openShop(VoidCallback cancelFunc, VoidCallback okFunk)
    {
        InstantShop instantShop = gameObject.GetComponent<InstantShop>();//決定後にお店を開いたとして調理
        if (instantShop == null)
        {
            instantShop = gameObject.AddComponent<InstantShop>();
        }
        instantShop.OpenShopWindow(itemWindowPrefab, cancelFunc, okFunk, 10);

    }
}
