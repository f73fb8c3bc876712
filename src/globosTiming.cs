/*
 * Each private method sets the GO parameter on one of three animators; no code in this class calls
 * them.
 */
using UnityEngine;

public class globosTiming : MonoBehaviour
{
	public Animator animGlobo1;

	public Animator animGlobo2;

	public Animator animGlobo3;

	private void Start()
	{
		
	}

	private void Update()
	{
		
	}

	private void globo1()
	{
		animGlobo1.SetBool("GO", true);
	}

	private void globo2()
	{
		animGlobo2.SetBool("GO", true);
	}

	private void globo3()
	{
		animGlobo3.SetBool("GO", true);
	}
}
