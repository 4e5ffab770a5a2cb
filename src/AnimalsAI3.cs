/*
 * Drives one feeding animal each frame. LateUpdate picks the food that matches animalType and
 * checks whether that food is active; for every type except the queen bee, the animal must also be
 * detected. If so, lookAndMove steers toward the food and switches to eating once close; if not,
 * backtoPosition walks the animal back to its parent anchor and sets it idle. Start takes the
 * Animator, the raycastObj and the target marker from fixed child indices, so those children must
 * exist. Each place that sets the "idle", "walk" and "eat" flags sets all three, with one true.
 */
using UnityEngine;

public class AnimalsAI3 : MonoBehaviour
{
    /// <summary>
    /// Supplies the frontFood and frontEnemy flags that decide whether lookAndMove may turn or
    /// move.
    /// </summary>
    raycastObj rayObj;
    Animator anim;
    public float rotationSpeed;
    public float speed;
    private RaycastHit hit;
    public int animalType;
    public MainData data;
    /// <summary>
    /// The home point; backtoPosition walks here and treats anything within 1 unit as arrived.
    /// </summary>
    Transform basePos;

    Transform _transform;
    /// <summary>
    /// Marker that lookAndMove moves onto the food's position each call; it is then used as the
    /// steering point.
    /// </summary>
    Transform target;
    /// <summary>
    /// Radius that separates eating from walking. With 5, food 3 units away means eat, and food 7
    /// units away means walk.
    /// </summary>
    public float distance = 5f;
    /// <summary>
    /// Required for chasing by every type except the queen bee. backtoPosition clears it, and
    /// nothing in this class sets it true.
    /// </summary>
    public bool detected;
    public bool moving = true;

    /// <summary>
    /// Full-path state hashes ("Base Layer." and the state name), compared against fullPathHash.
    /// </summary>
    static int makanPisang = Animator.StringToHash("Base Layer.makan_pisang");
    static int ground = Animator.StringToHash("Base Layer.ground");
    static int diam = Animator.StringToHash("Base Layer.diam");
    static int diam1 = Animator.StringToHash("Base Layer.diam1");
    static int makan = Animator.StringToHash("Base Layer.makan");

    /// <summary>
    /// Refreshed only in the monkey and frog branches. For other types the hash tests short-circuit
    /// on animalType first, so a stale value is never consulted.
    /// </summary>
    AnimatorStateInfo currentBaseState;
    Quaternion diffRotation;

    void Start()
    {
        // Child 0 carries both the raycastObj and the Animator.
        rayObj = transform.GetChild(0).GetComponent<raycastObj>();
        anim = transform.GetChild(0).GetComponent<Animator>();
        // Finds MainData on the object named ARCamera; its foodObj array gives the food transforms
        // indexed by MainData.Foods.
        data = GameObject.Find("ARCamera").GetComponent<MainData>();

        anim.SetBool("idle", true);
        _transform = transform;
        basePos = _transform.parent;
        // The parent's child at index 1 serves as the moving target marker.
        target = _transform.parent.GetChild(1);
    }

    void LateUpdate()
    {
        if (detected)
        {
            // While detected, AnimalControl is switched off and the parent's scale is forced back
            // to (1,1,1) every frame; once detected clears, AnimalControl is re-enabled.
            transform.GetComponent<AnimalControl>().enabled = false;
            transform.parent.localScale= new Vector3(1,1,1);
        }
        else
        {
            transform.GetComponent<AnimalControl>().enabled = true;
        }

        // Drops local X and Z rotation so the animal stays upright after LookRotation toward
        // points at a different height.
        transform.localEulerAngles = new Vector3(0f, _transform.localEulerAngles.y, 0f);

        if (animalType == (int)MainData.Animals.monkey)
        {
            currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

            // When both banana and banana2 are active, banana wins.
            if ((MainData.foodActive[(int)MainData.Foods.banana] && detected) || (MainData.foodActive[(int)MainData.Foods.banana2] && detected))
            {
     
                // While the banana-eating state plays, the animal is left alone so that animation
                // is not cut short.
                if (animalType != (int)MainData.Animals.monkey || currentBaseState.fullPathHash != makanPisang)
                {
                    if (MainData.foodActive[(int)MainData.Foods.banana] && !MainData.foodActive[(int)MainData.Foods.banana2])
                    {
                        lookAndMove(data.foodObj[(int)MainData.Foods.banana].transform);
                    }
                    else if (MainData.foodActive[(int)MainData.Foods.banana2] && !MainData.foodActive[(int)MainData.Foods.banana])
                    {
                        lookAndMove(data.foodObj[(int)MainData.Foods.banana2].transform);
                    }
                    else if (MainData.foodActive[(int)MainData.Foods.banana2] && MainData.foodActive[(int)MainData.Foods.banana])
                    {
                        lookAndMove(data.foodObj[(int)MainData.Foods.banana].transform);
                    }
                }
            }
            else
            {
                // Inside the monkey branch the type test is false, so only a playing makan_pisang
                // state blocks the return home.
                if (animalType != (int)MainData.Animals.monkey || currentBaseState.fullPathHash != makanPisang)
                {
                    backtoPosition();
                }
            }

        }

        else if (animalType == (int)MainData.Animals.queenBee)
        {
            // The queen bee ignores detected: an active flower alone starts the approach.
            if (MainData.foodActive[(int)MainData.Foods.flower])
            {
                lookAndMove(data.foodObj[(int)MainData.Foods.flower].transform);
            }
            else
            {
                backtoPosition();
            }
        }
        else if (animalType == (int)MainData.Animals.snake)
        {
            if (MainData.foodActive[(int)MainData.Foods.mouse] && detected)
            {
                lookAndMove(data.foodObj[(int)MainData.Foods.mouse].transform);
            }
            else
            {
                backtoPosition();
            }
        }
        else if (animalType == (int)MainData.Animals.frog)
        {
            // The frog reads the state here because lookAndMove and backtoPosition test its ground,
            // diam, diam1 and makan states before turning or moving.
            currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
            if (MainData.foodActive[(int)MainData.Foods.mosquito] && detected)
            {
                lookAndMove(data.foodObj[(int)MainData.Foods.mosquito].transform);
            }
            else
            {
                backtoPosition();
            }
        }
        else if (animalType == (int)MainData.Animals.bear || animalType == (int)MainData.Animals.dog || animalType == (int)MainData.Animals.lion || animalType == (int)MainData.Animals.vulture)
        {
            if (MainData.foodActive[(int)MainData.Foods.meat] && detected)
            {
                lookAndMove(data.foodObj[(int)MainData.Foods.meat].transform);
            }
            else
            {
                backtoPosition();
            }
        }
        else if (animalType == (int)MainData.Animals.ant || animalType == (int)MainData.Animals.giraffe || animalType == (int)MainData.Animals.kangaroo || animalType == (int)MainData.Animals.iguana)
        {
            if (MainData.foodActive[(int)MainData.Foods.leaf] && detected)
            {
                lookAndMove(data.foodObj[(int)MainData.Foods.leaf].transform);
            }
            else
            {
                backtoPosition();
            }
        }
        else if (animalType == (int)MainData.Animals.rabbit)
        {
            if (MainData.foodActive[(int)MainData.Foods.carrot] && detected)
            {
                lookAndMove(data.foodObj[(int)MainData.Foods.carrot].transform);
            }
            else
            {
                backtoPosition();
            }
        }
        else if (animalType == (int)MainData.Animals.cow || animalType == (int)MainData.Animals.elephant || animalType == (int)MainData.Animals.horse || animalType == (int)MainData.Animals.pig || animalType == (int)MainData.Animals.urial || animalType == (int)MainData.Animals.yak || animalType == (int)MainData.Animals.zebra)
        {
            if (MainData.foodActive[(int)MainData.Foods.grass] && detected)
            {
                lookAndMove(data.foodObj[(int)MainData.Foods.grass].transform);
            }
            else
            {
                backtoPosition();
            }
        }
    }

    /// <summary>
    /// Puts target on the food, then branches on distance. When near, it sets eat and only turns,
    /// and only when no food is flagged in front. When far, it sets walk and then turns and moves,
    /// or, with an enemy in front, side-steps around it.
    /// </summary>
    void lookAndMove(Transform foodItem)
    {
        target.position = foodItem.position;
        if (Vector3.Distance(_transform.position, foodItem.position) < distance)
        {
            // A monkey already playing makan_pisang keeps its flags so that animation is not
            // restarted.
            if (animalType != (int)MainData.Animals.monkey || currentBaseState.fullPathHash != makanPisang)
            {
                anim.SetBool("eat", true);
                anim.SetBool("walk", false);
                anim.SetBool("idle", false);
            }

            if (!rayObj.frontFood)
            {
                // For the frog, turning is held off while it is in a ground, rest or eating state.
                if(animalType != (int)MainData.Animals.frog || (currentBaseState.fullPathHash != ground && currentBaseState.fullPathHash != diam && currentBaseState.fullPathHash != diam1 && currentBaseState.fullPathHash != makan))
                {
                    // The look direction runs from target to animal, so the transform's forward
                    // axis ends up pointing away from the target.
                    Quaternion targetRotation = Quaternion.LookRotation(_transform.position - target.position);
                    // Slerp factor is deltaTime × rotationSpeed. With rotationSpeed 5 at 60 fps, t
                    // ≈ 0.083, about 8% of the remaining angle per frame; a factor above 1 clamps
                    // to the full rotation.
                    _transform.rotation = Quaternion.Slerp(_transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
                }
            }
        }
        else
        {
            anim.SetBool("idle", false);
            anim.SetBool("walk", true);
            anim.SetBool("eat", false);

            if (!rayObj.frontEnemy)
            {
                if(animalType != (int)MainData.Animals.frog || (currentBaseState.fullPathHash != ground && currentBaseState.fullPathHash != diam && currentBaseState.fullPathHash != diam1 && currentBaseState.fullPathHash != makan))
                {
                    Quaternion targetRotation = Quaternion.LookRotation(_transform.position - target.position);
                    _transform.rotation = Quaternion.Slerp(_transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
                    // MoveTowards never overshoots. With speed 2 and deltaTime 0.02, each step is
                    // 0.04 units.
                    _transform.position = Vector3.MoveTowards(_transform.position, target.position, speed * Time.deltaTime);
                }
            }
            else
            {
                // In local space the sign of x tells which side the target lies on. The animal
                // turns 2 degrees that way each frame and steps 0.1 along its local −Z.
                Vector3 localTarget = transform.InverseTransformPoint(target.position);

                if (localTarget.x < 0.0)
                {
                    transform.Rotate(0, -2, 0);
                    transform.Translate(0, 0, -0.1f);
                }
                else if (localTarget.x > 0.0)
                {
                    transform.Rotate(0, 2, 0);
                    transform.Translate(0, 0, -0.1f);
                }
                else
                {
                    // Only an x of exactly zero lands here, and it just logs.
                    print("Object is directly ahead");
                }
            }
        }
    }

    /// <summary>
    /// Beyond 1 unit from basePos the animal walks home and detected is cleared; within 1 unit it
    /// idles.
    /// </summary>
    void backtoPosition()
    {
        if (Vector3.Distance(_transform.position, basePos.position) > 1f)
        {
            if (detected)
            {
                detected = false;
            }

            // The frog holds position while in a ground, rest or eating state, but the walk flags
            // below are still set.
            if (animalType != (int)MainData.Animals.frog || (currentBaseState.fullPathHash != ground && currentBaseState.fullPathHash != diam && currentBaseState.fullPathHash != diam1 && currentBaseState.fullPathHash != makan))
            {
                diffRotation = Quaternion.LookRotation(_transform.position - basePos.position);
                _transform.rotation = Quaternion.Slerp(_transform.rotation, diffRotation, Time.deltaTime * rotationSpeed);
                _transform.position = Vector3.MoveTowards(_transform.position, basePos.position, speed * Time.deltaTime);
            }

            anim.SetBool("eat", false);
            anim.SetBool("walk", true);
            anim.SetBool("idle", false);
        }
        else
        {
            // A monkey in makan_pisang keeps its current flags until that state ends.
            if (animalType != (int)MainData.Animals.monkey || currentBaseState.fullPathHash != makanPisang)
            {
                anim.SetBool("idle", true);
                anim.SetBool("walk", false);
                anim.SetBool("eat", false);
            }
        }
    }
}
