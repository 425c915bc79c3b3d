using UnityEngine;

[ExecuteInEditMode]
public class TypogenicTextSortingLayerScript : MonoBehaviour {
    /*
     * Использование:
     * при добавлении скрипта на gameObject вызывается функция OnEnable,
     * которая проверяет, есть ли у gameObject TypogenicText. Если есть, то меняем его renderer'у
     * sortingLayerName и sortingOrder на те, что указаны в Inspector.
     * Если выставлен флаг recursively, то же самое делается для всех дочерних объектов.
     */

    /* у renderer есть свое свойство "sortingLayerName", используем его */
    public string LayerName;
    public int order;
    public bool recursively;

    /* вызывается при включении объекта */
    void OnEnable() {
        if (recursively)
            setLayerRecursively(gameObject, order);
        else {
            TypogenicText tmpRenderer = GetComponent<TypogenicText>();
            if (renderer && tmpRenderer) {
                renderer.sortingLayerName = LayerName;
                renderer.sortingOrder = order;
            }
        }
    }

    void setLayerRecursively(GameObject tmpObject, int value) {
        TypogenicText tmpRenderer = tmpObject.GetComponent<TypogenicText>();
        if (tmpObject.renderer && tmpRenderer) {
            tmpObject.renderer.sortingLayerName = LayerName;
            tmpObject.renderer.sortingOrder = value;
        }

        foreach (Transform child in tmpObject.transform) {
            setLayerRecursively(child.gameObject, value);
        }
    }
}
