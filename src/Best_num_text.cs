using UnityEngine;
using UnityEngine.UI;

public class Best_num_text : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // With no saved score, the best shown is 0.
        var t = PlayerPrefs.GetInt("best_num",0);
        gameObject.GetComponent<Text>().text = "最佳"+t+"  ";
    }
}
