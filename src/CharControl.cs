using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swipe controls for the runner. A vertical swipe past the threshold jumps if it goes up and
/// slides if it goes down. Horizontal swipes do nothing.
/// </summary>
public class CharControl : MonoBehaviour {
	private bool isJump;
	private bool isSlide;
	private Rigidbody2D rb;
	public Animator anim;
	private float tempX;
	private float tempY;
	private float posX;
	private float posY;
	private CapsuleCollider2D box;
	private Vector3 fp; //first finger position
	private Vector3 lp; //last finger position
	private float distance;
	private bool isRun = true;
	
	void Awake () {
		anim = GetComponent<Animator> ();
		rb = GetComponent<Rigidbody2D> ();
		box = GetComponent<CapsuleCollider2D> ();
		// The standing collider size is saved here so Jump and Run can restore it after Slide
		// shrinks it.
		tempX = box.size.x;
		tempY = box.size.y;
		posX = rb.transform.position.x;
		posY = rb.transform.position.y;
		// This is the swipe threshold in pixels, using integer math. For example, a
		// 1080-pixel-tall screen gives 1080*15/100 = 162.
		distance = Screen.height*15/100; //15% height of the screen
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount==1) { // user is touching the screen with a single touch
	        Touch touch = Input.GetTouch(0); // get the touch
	        if (touch.phase == TouchPhase.Began) //check for the first touch
	        {
	            fp = touch.position;
	            lp = touch.position;
	        }
	        else if (touch.phase == TouchPhase.Moved) // update the last position based on where they moved
	        {
	            lp = touch.position;
	        }
	        else if (touch.phase == TouchPhase.Ended) { //check if the finger is removed from the screen
	            lp = touch.position;  //last touch position
				//Check if drag distance is greater than 15% of the screen height
				if(Mathf.Abs(lp.x - fp.x) > distance || Mathf.Abs(lp.y - fp.y) > distance){//It's a drag
					//check if the drag is vertical or horizontal
					if(Mathf.Abs(lp.y - fp.y) > Mathf.Abs(lp.x - fp.x)){//If the vertical movement is greater than the horizontal movement
						if(lp.y > fp.y){  //If the movement was up
							Jump();
						}else{   //If the movement was down
							Slide();
						}
					}
				}
	        }
		}
	}

	void Jump() {
		anim.SetBool ("Jump", true);
		anim.SetBool ("Slide", false);
		box.size = new Vector2 (tempX, tempY);
		box.direction = CapsuleDirection2D.Vertical;
		isRun = false;
		isJump = true;
		isSlide = false;
		rb.AddForce (transform.up * 10f, ForceMode2D.Impulse);
	}

	void Slide() {
		anim.SetBool("Slide", true);
		anim.SetBool ("Jump", false);
		// Both axes use the width, so the capsule is as tall as it is wide while sliding.
		box.size = new Vector2 (tempX, tempX);
		box.direction = CapsuleDirection2D.Horizontal;
		isRun = false;
		isJump = false;
		isSlide = true;
		rb.AddForce (transform.up * -10f, ForceMode2D.Impulse);
	}

	public void Run() {
		box.size = new Vector2(tempX, tempY);
		box.direction = CapsuleDirection2D.Vertical;
		anim.SetBool ("Jump", false);
		anim.SetBool ("Slide", false);
		isRun = true;
		isJump = false;
		isSlide = false;
	}

	/// <summary>
	/// This clears the slide animation and nudges the body up. Unlike Run, it leaves the collider
	/// size as it is.
	/// </summary>
	public void ResPos() {
		anim.SetBool ("Slide", false);
		rb.AddForce(transform.up * 2f, ForceMode2D.Impulse);
	}
}
