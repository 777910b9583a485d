/*
 * On Start, turns each dress in the shared DressData list into a scroll item, names the items in
 * list order counting from 1, then reloads the list view. Afterwards it shows the dress-selection
 * tutorial if that step is still enabled.
 */
using UnityEngine;

public class DressScrollList : MonoBehaviour {
    public GameObject scrollItemPrefab;
    public GameObject tutorialPrefab;

    // リストを生成、表示
    public void Start () {
        ScrollListView scrollList = GetComponent<ScrollListView>();

        Debug.Log( "user dress count : " + LoadDataBase<DressData>.Instance.userDressList.Count );
        int i = 1;

    	foreach( DRESS_DATA dressData in LoadDataBase<DressData>.Instance.userDressList ) {
            GameObject item = DressScrollItem.CreateDressScrollItem( scrollItemPrefab, dressData );
            item.name = "ScrollDress" + Util.fillZero(i,3);

            i++;
            scrollList.AddScrollItem( item );
		}   
        // Reload runs once, after all items are added.
        scrollList.Reload();

        if ( Tutorial.getEnable( TutorialState.SELECT_USE_DRESS ) ) {
			Tutorial.Instantiate( tutorialPrefab, TutorialState.SELECT_USE_DRESS, ()=>{
			}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
        }
	}
}
