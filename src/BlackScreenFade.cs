using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BlackScreenFade : MonoBehaviour
{
    [SerializeField]
    private Image blackScreen; // Ссылка на Image черного экрана
    [SerializeField]
    private float fadeDuration = 2f; // Время исчезновения черного экрана

    // Корутин для исчезновения черного экрана
    public IEnumerator FadeOut()
    {
        float elapsedTime = 0f;
        Color screenColor = blackScreen.color;

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // With the default 2 s duration, alpha is 0.5 after 1 s; Lerp clamps, so overshooting
            // on the last frame still gives 0.
            screenColor.a = Mathf.Lerp(1f, 0f, elapsedTime / fadeDuration); // Прозрачность уменьшается
            blackScreen.color = screenColor;
            yield return null;
        }

        // Убираем объект с экрана после полного исчезновения
        blackScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// The fade runs on this component, so it stops if this object is disabled.
    /// </summary>
    public void StartBlack()
    {
        StartCoroutine(FadeOut());
    }
}
