/*
 * Runs a slideshow in which the camera moves 15 units along z per slide, with Space going forward
 * and Backspace going back. Slides and their matching gem objects are toggled when a move ends. A
 * start screen seen through the external camera comes first, until Return switches to the internal
 * cockpit view. Update drives Advance on each frame while move is nonzero, and Advance updates the
 * counter and calls CheckRange, which sets the flags that Update checks next. The three buttons
 * only write the static switcher, which TheoryState reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class TheoryCamera : MonoBehaviour 
{
    /// <summary>
    /// Static so that TheoryState can read it without a reference: 0 means no choice, 1 sim, 2
    /// play, 3 home.
    /// </summary>
    public static int switcher=0;
    /// <summary>
    /// Direction of the move under way: 1 forward, -1 back, 0 idle.
    /// </summary>
    int move = 0;
    /// <summary>
    /// Blocks a new key press until the current 15-unit move has finished.
    /// </summary>
    bool enable_move = true;
    bool canAdvance = true;
    public Text slideText;
    private float now;
    private int totalSlide;
    private int currentSlide;
    public GameObject slideHolder;
    public GameObject[] slideArray;
    public GameObject[] gemsArray;
    private bool canGoBack;

    public Button simulateBut;
    public Button playBut;
    public Button homeBut;

    public Camera cameraExt;
    public Camera cameraInt;
    public Canvas canvasCockpit;

    public Canvas canvasFirstScreen;
    private bool startScreen;

	// Use this for initialization
	void Start () 
    {
        // Slide count. currentSlide runs from 0, with no slide shown, up to this value.
        totalSlide = slideArray.Length;
        Debug.Log("Gems found: " + totalSlide);
        Debug.Log("Gems found: " + gemsArray.Length);
        for (int i = 0; i < totalSlide; i++)
        {
            slideArray[i].SetActive(false);
        }
        currentSlide = 0;
        slideText.text = currentSlide + " / " + totalSlide;                       
        StartScreen();

        //buttons reactions
        simulateBut.onClick.AddListener(SimSelected);
        playBut.onClick.AddListener(PlaySelected);
        homeBut.onClick.AddListener(HomeSelected);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if(startScreen==false)
        {
            //key codes
            if ((Input.GetKeyUp(KeyCode.Space)&& (canAdvance == true) && (enable_move==true)))
            {
                // The z at the start of the move. Advance measures the distance travelled from it.
                now = transform.position.z;
                move = 1;
                enable_move = false;
            }

            if((Input.GetKeyUp(KeyCode.Backspace)&& (canGoBack == true) && (enable_move==true)))
            {
                now = transform.position.z;
                move = -1;
                enable_move = false;
            }

            if (move != 0)
            {
                Advance(move);
            }
        }
        else if (Input.GetKeyUp("return"))
        {
            // Until the slideshow starts, only Return is read. It hides the start canvas and
            // switches to the cockpit view.
            startScreen=false;
            canvasFirstScreen.enabled=false;
            InternalView();
        }

	}

    /// <summary>
    /// Called on each frame of a move. It steps 0.5 units toward z + 15·direction. Once the camera
    /// is 15 units from now, which takes 30 frames, it shows the next slide, updates the counter
    /// text and allows a new key press. distCovered starts at 0 on each call, so it equals the
    /// current z minus now.
    /// </summary>
    void Advance(int direction)
    {
        DisableCurrentSlide(direction);
        float speed = 0.5f;
        float distCovered = 0;

        transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(0, 0, direction * 15), speed);
        distCovered = distCovered + transform.position.z - now;
        if (System.Math.Abs(distCovered) >= 15f)
        {
            move = 0;
            EnableNextSlide(direction);
            currentSlide = currentSlide + direction;           
            slideText.text = currentSlide + " / " + totalSlide;                       
            enable_move = true;
        }

        CheckRange();
    }

    /// <summary>
    /// Backspace needs currentSlide above 1, and Space needs it below totalSlide. With 5 slides,
    /// slide 5 allows only going back and slide 1 only going forward.
    /// </summary>
    void CheckRange()
    {
        if (currentSlide > 1)
        {
            canGoBack = true;
        }
        else
        {
            canGoBack = false;
        }

        if (currentSlide < totalSlide)
        {
            canAdvance = true;
        }
        else
        {
            canAdvance = false;
        }
    }

    void ExternalView()
    {
        cameraInt.enabled=false;
        cameraExt.enabled=true;
        canvasCockpit.enabled=false;
    }

    void InternalView()
    {
        cameraExt.enabled=false;
        cameraInt.enabled=true;
        canvasCockpit.enabled=true;
    }

    void StartScreen()
    {
        startScreen=true;
        canvasFirstScreen.enabled=true;
        ExternalView();
    } 

    /// <summary>
    /// Slide k is stored at index k - 1. Going forward hides the slide shown, of which there is
    /// none at 0. Going back hides it and shows its gem again. The method runs on every frame of a
    /// move, repeating the same SetActive calls.
    /// </summary>
    void DisableCurrentSlide(int direction)
    {
        switch(direction)
        {
            case 1: 
                if(currentSlide!=0){
                    slideArray[currentSlide - 1].SetActive(false);
                }
                break;
            case -1: 
                gemsArray[currentSlide - 1].SetActive(true);
                slideArray[currentSlide - 1].SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Runs once the move ends, before currentSlide changes. Going forward from 2 shows
    /// slideArray[2], which is slide 3, and hides its gem. Going back from 3 shows slideArray[1],
    /// which is slide 2.
    /// </summary>
    void EnableNextSlide(int direction)
    {
        switch(direction)
        {
            case 1: 
                slideArray[currentSlide].SetActive(true);
                gemsArray[currentSlide].SetActive(false);
                break;
            case -1: 
                slideArray[currentSlide - 2].SetActive(true);
                break;
        }
    }

    void PlaySelected()
    {
        switcher=2;
        Debug.Log("Play Clicked");
    }

    void SimSelected()
    {
        switcher=1;
        Debug.Log("Sim Clicked");
    }

    void HomeSelected()
    {
        switcher=3;
        Debug.Log("Home Clicked");
    }
}
