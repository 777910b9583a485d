/*
 * Opens a profile editor from a button. Each click instantiates a new copy of the profile prefab
 * and fills it with the stored user name and birthday. When the editor raises its completion
 * event, the local profile is updated and that copy is destroyed.
 */
using UnityEngine;

/// <summary>
/// プロフィールボタン
/// </summary>
public class ButtonProfile : SimpleButton
{
    /// <summary>設定画面prefab</summary>
    public GameObject profilePrefab;

    /// <summary>
    /// Start()
    /// </summary>
    protected override void Start()
    {
        base.Start();
        this.onClickEvent.AddListener(() =>
        {
            var profileObject = Instantiate(this.profilePrefab) as GameObject;
            var profileMain = profileObject.GetComponent<ProfileMain>();
            profileMain.DefaultUserName = LoadDataBase<UserData>.Instance.status.name;
            profileMain.DefaultUserBirthday = LoadDataBase<UserData>.Instance.status.birthday;
            profileMain.IsUserCreateIfNotExist = false;
            ///更新完了イベントを登録
            profileMain.OnCompleteUpdateProfile += () =>
            {
                ///内部ユーザー情報を更新して閉じる
                profileMain.UpdateLocalUserProfile();
                // Destroy comes after UpdateLocalUserProfile, so the local user data is written
                // before this copy of the editor is removed.
                Destroy(profileObject);
            };
        });
    }
}
