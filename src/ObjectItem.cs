/*
 * Reports a named card for one player to GameController whenever this object is enabled, and
 * withdraws it when disabled. The Animator's GameObject is shown only when the report matched the
 * open question.
 */
using UnityEngine;

public class ObjectItem : MonoBehaviour
{
    [SerializeField] private string _Name;
    [SerializeField] private int _PlayerID = 1;

    [SerializeField] private Animator _Object;

    void OnEnable()
    {
        AnswerQuestion();
    }

    void OnDisable()
    {
        RemoveThisFromArea();

        // Hidden on every disable, so a re-enabled card must match again to show it.
        _Object.gameObject.SetActive(false);
        
    }

    void Awake()
    {
        // Awake runs before the first OnEnable, so the object starts hidden and appears only on a
        // match.
        _Object.gameObject.SetActive(false);
    }

    public void AnswerQuestion()
    {
        
         
        if ( GameController.Instance.AnswerQuestion(_Name, _PlayerID))
        {
            
            _Object.gameObject.SetActive(true);
        }
    }

    public void RemoveThisFromArea()
    {
        GameController.Instance.RemoveThisFromArea(_Name, _PlayerID);
    }
}
