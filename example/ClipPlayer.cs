using UnityEngine;

/// <summary>
/// Plays the characters' blank clips as Unity's animators would, with their animation events.
/// The woman waits in Idle for "drop": 0 drops the herb, 1 the hand; "Hitted" sends her to
/// WomanBack. The rabbit's "Hit" trigger plays the hit. Clip times are divided by the speed.
/// </summary>
public class ClipPlayer : MonoBehaviour
{
    public Animator woman, rabbit;
    public string womanState, rabbitState;
    float womanTime, rabbitTime;

    void Start()
    {
        Woman("Idle");
        Rabbit("Idle");
    }

    void Update()
    {
        womanTime += Time.deltaTime * woman.speed;
        rabbitTime += Time.deltaTime * rabbit.speed;

        if (Triggered(woman, "Hitted"))
        {
            Woman("WomanBack");
        }
        else if (Triggered(woman, "Idle"))
        {
            Woman("Idle");
        }
        else if (womanState == "Idle" && woman.GetInteger("drop") == 0)
        {
            Woman("HerbDrop");
            woman.SendMessage("WomanHerbDrop");
        }
        else if (womanState == "Idle" && woman.GetInteger("drop") == 1)
        {
            Woman("HandDrop");
            woman.SendMessage("WomanHandDrop");
            woman.SendMessage("RabbitCanHit", 1);
        }
        else if (womanState == "HandDrop" && womanTime >= 0.5f)
        {
            woman.SendMessage("RabbitCanHit", 0);
            Woman("WomanBack");
        }
        else if (womanState != "Idle" && womanTime >= 0.5f)
        {
            Woman("Idle");
        }

        if (Triggered(rabbit, "Hit"))
        {
            Rabbit("Hit");
            rabbit.SendMessage("RabbitReadyToHit");
            rabbit.SendMessage("RabbitHit", 1);
        }
        else if (rabbitState == "Hit" && rabbitTime >= 0.2f)
        {
            rabbit.SendMessage("RabbitHit", 0);
            Rabbit("Idle");
        }
    }

    static bool Triggered(Animator animator, string trigger)
    {
        if (!animator.GetBool(trigger))
        {
            return false;
        }
        animator.ResetTrigger(trigger);
        return true;
    }

    void Woman(string state)
    {
        womanState = state;
        womanTime = 0;
        woman.Play(state);
    }

    void Rabbit(string state)
    {
        rabbitState = state;
        rabbitTime = 0;
        rabbit.Play(state);
    }
}
