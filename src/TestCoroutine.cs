/*
 * Start runs as a coroutine and prints the time before and after a three-second wait. In Start2,
 * StartCoroutine returns at the first yield, so its second print comes before the print in
 * WaitAndPrint2.
 */
using UnityEngine;
using System.Collections;

public class TestCoroutine : MonoBehaviour {
	
	
	IEnumerator Start() {
		print ("Starting " + Time.time);
		yield return new WaitForSeconds(3f);
		print ("Done " + Time.time);    
	}
	
	IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		print ("WaitAndPrint "+ Time.time);
	}
	
	void Start2() {
		print ("Starting " + Time.time);
		StartCoroutine(WaitAndPrint2(2f));
		print ("Before WaitAndPrint Finishes " + Time.time);
	}
	
	IEnumerator WaitAndPrint2(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		print ("WaitAndPrint "+ Time.time);
	}
	
}
