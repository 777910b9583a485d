using UnityEngine;

public class DressScrollItem : SimpleButton
{
    public GameObject confirmDialogPrefab;

    public static GameObject CreateDressScrollItem(GameObject prefab, DRESS_DATA dressData)
    {
        GameObject obj = Instantiate(prefab) as GameObject;
        DressScrollItem scrollItem = obj.GetComponent<DressScrollItem>();

        // ニャーす短説明記述
        UILabel itemNameLabel = obj.transform.FindChild("itemNameLabel").gameObject.GetComponent<UILabel>();
        itemNameLabel.text = dressData.name;

        UILabel introduceLabel = obj.transform.FindChild("introduceLabel").gameObject.GetComponent<UILabel>();
        introduceLabel.text = dressData.detailText;

        obj.transform.FindChild("smallSizeIcon").gameObject.SetActive(false);

        GameObject itemIcon = obj.transform.FindChild("item").gameObject;
        UI2DSprite sprite = itemIcon.GetComponent<UI2DSprite>();
        Util.getDressSprite(dressData.dressId, (loadSprite) => {
            sprite.nextSprite = loadSprite;
            sprite.MakePixelPerfect();
        }, "s");

        scrollItem.onClickEvent.AddListener(() =>
        {
            ConfirmPresentDressDialog.InstantiateConfirmDialog(
                scrollItem.confirmDialogPrefab,
                dressData.dressId,
                LoadDataBase<DressData>.Instance.selectCatId,
                LoadDataBase<DressData>.Instance.selectCatName
            );
        });

        return obj;
    }
}
