/*
 * Builds one dress list row from a DRESS_DATA. It fills the name and description labels, hides the
 * small icon and starts loading the dress sprite. It then wires the row's click to open a confirm
 * dialog for that dress and the cat stored on the shared DressData instance.
 */
using UnityEngine;

public class DressScrollItem : SimpleButton
{
    public GameObject confirmDialogPrefab;

    public static GameObject CreateDressScrollItem(GameObject prefab, DRESS_DATA dressData)
    {
        GameObject itemObj = Instantiate(prefab) as GameObject;
        DressScrollItem scrollItem = itemObj.GetComponent<DressScrollItem>();

        // ニャーす短説明記述
        UILabel itemNameLabel = itemObj.transform.FindChild("itemNameLabel").gameObject.GetComponent<UILabel>();
        itemNameLabel.text = dressData.name;

        UILabel introduceLabel = itemObj.transform.FindChild("introduceLabel").gameObject.GetComponent<UILabel>();
        introduceLabel.text = dressData.detailText;

        itemObj.transform.FindChild("smallSizeIcon").gameObject.SetActive(false);

        GameObject itemIcon = itemObj.transform.FindChild("item").gameObject;
        UI2DSprite sprite = itemIcon.GetComponent<UI2DSprite>();
        // The sprite is set in the loader's callback, so it can appear after the row has been
        // returned and added to the list.
        Util.getDressSprite(dressData.dressId, (loadSprite) => {
            sprite.nextSprite = loadSprite;
            sprite.MakePixelPerfect();
        }, "s");

        // The cat id and name are read when the row is clicked, not when it is built.
        scrollItem.onClickEvent.AddListener(() =>
        {
            ConfirmPresentDressDialog.InstantiateConfirmDialog(
                scrollItem.confirmDialogPrefab,
                dressData.dressId,
                LoadDataBase<DressData>.Instance.selectCatId,
                LoadDataBase<DressData>.Instance.selectCatName
            );
        });

        return itemObj;
    }
}
