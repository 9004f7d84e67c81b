/*
 * Mounts a weapon model on a named bone of the GameObject given at construction, replacing
 * whatever is attached there. It then shows the model's numbered level parts up to the enhanced
 * level.
 */
using UnityEngine;

public class WeaponToGameObejctEvent : IWeaponEvent
{
    public WeaponToGameObejctEvent(GameObject gameObject)
    {
        this.gameObject = gameObject;
    }
    #region IWeaponEvent 成员

    public bool OnSetWeapon(GameObject weapon, BornSync born)
    {
        if (null == gameObject)
        {
            return false;
        }

        GameObject bindBone = Utils.GetChildrenGameObject(gameObject, born.strBlindBone);
        if (!bindBone)
        {
            return false;
        }

        // Previous weapons under the bone are destroyed immediately, so the new model ends up as
        // the bone's only weapon.
        GameObject[] childs = Utils.GetTopChildrenGameObjects(bindBone);
        if (childs != null)
        {
            for (int i = 0; i < childs.Length; i++)
            {
                GameObject.DestroyImmediate(childs[i]);
            }
        }

        for (int i = 0; i < weapon.transform.childCount; i++)
        {
            weapon.transform.GetChild(i).gameObject.SetActive(false);
        }

        Transform boneTrans = bindBone.transform;
        weapon.transform.parent = boneTrans;
        weapon.transform.localScale = born.scale;
        weapon.transform.localRotation = Quaternion.Euler(born.dir);
        weapon.transform.localPosition = born.position;

        if (born.enhancedLevel < 0)
        {
            // A negative enhancedLevel is replaced by level and written back into born, which
            // changes the caller's object.
            born.enhancedLevel = born.level;
        }

        // Children named "1" to level are shown up to enhancedLevel: with level 5 and
        // enhancedLevel 3, parts 1–3 are shown and 4–5 hidden. All other children stay hidden from
        // the loop above.
        for (short i = 1; i <= born.level; ++i)
        {
            GameObject level = Utils.GetTopChildrenGameObject(weapon, i.ToString());
            if (level)
            {
                level.SetActive(i <= born.enhancedLevel);
            }
        }
        return true;
    }

    #endregion

    #region
    GameObject gameObject;
    #endregion
}
