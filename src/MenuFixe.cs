/*
 * Every frame clears the UI selection unless the selected object has an InputField, so only text
 * fields keep focus.
 */
using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.UI;



public class MenuFixe : MonoBehaviour

{ 

    void Update()
    {

        if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<InputField>()==null)

        {
            EventSystem.current.SetSelectedGameObject(null);

        }

    }

}
