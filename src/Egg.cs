/*
 * Shows a random count as text. A Player-tagged ball that can hit receives that count through its
 * snake, and then the egg is destroyed; an Appender-tagged object destroys it without giving
 * anything.
 */
using UnityEngine;
using UnityEngine.UI;


public class Egg : MonoBehaviour
{
	public int MinValue = 1;
	public int MaxValue = 5;


	[SerializeField]
	private int value;


	public int Value
	{
		get
		{
			return this.value;
		}
		set
		{
			if (this.value != value)
			{
				this.value = value;

				this.OnValueChange();
			}
		}
	}

	public Text valueTextComponent;

	void Start()
	{
		// Integer Random.Range excludes MaxValue, so the defaults give 1 to 4. Writing the field
		// directly skips the setter, so the text is refreshed by hand.
		this.value = Random.Range(this.MinValue, this.MaxValue);
		this.OnValueChange();
	}

	void OnValueChange()
	{
		this.valueTextComponent.text = this.value.ToString();
	}




    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            Ball ball = collider.gameObject.GetComponent<Ball>();
            if (ball != null && ball.CanHit)
            {
                ball.BallSnake.Give(this.Value);

                Destroy(this.gameObject);
            }
        }



        if (collider.gameObject.tag == "Appender")
        {
            Destroy(this.gameObject);

        }





    }

}
