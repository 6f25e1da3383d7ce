/*
 * Highlights whichever of the login and demo buttons is hovered by making its image fully opaque
 * and dimming the other to half alpha, and dims both images for any other object. Enabling the
 * component selects the login button in the current EventSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChooseLoginOrDemoListener : MonoBehaviour
{
    public GameObject loginButton;
    public Image loginSprite;

    public GameObject demoButton;
    public Image demoSprite;

    void HandleOnHover(GameObject go, bool state)
    {
      
        if (go == loginButton)
        {
            // Color is a struct returned by value, so the alpha is changed on a copy and assigned
            // back, which leaves RGB untouched.
            Color colorLogin = loginSprite.color;
            colorLogin.a = 1;
            loginSprite.color = colorLogin;

            
            Color colorDemo = demoSprite.color;
            colorDemo.a = 0.5f;
            demoSprite.color = colorDemo;

            return;
        }

        if (go == demoButton)
        {
            Color colorDemo = demoSprite.color;
            colorDemo.a = 1;
            demoSprite.color = colorDemo;

            Color colorLogin = loginSprite.color;
            colorLogin.a = 0.5f;
            loginSprite.color = colorLogin;

            return;
        }

        var col = demoSprite.color;
        col.a = 0.5f;
        demoSprite.color = col;

        col = loginSprite.color;
        col.a = 0.5f;
        loginSprite.color = col;


    }

    void OnEnable()
    {
        EventSystem.current.SetSelectedGameObject(loginButton);
    }

    void OnDisable()
    {
    }


}
