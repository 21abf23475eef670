/*
 * Shows a number of up to three digits by activating the one-, two- or three-digit layout and
 * giving each digit slot the mesh from numberMeshes at that digit's value.
 */
using UnityEngine;

public class GloryPointsUI : MonoBehaviour {

	public GameObject singleDigitNumber, doubleDigitNumber, tripleDigitNumber;
	public MeshFilter singleDigitDigit, doubleDigitDigit1, doubleDigitDigit2, tripleDigitDigit1, tripleDigitDigit2, tripleDigitDigit3;
	public Mesh[] numberMeshes;

	public void SetNumber(int num) {
		singleDigitNumber.SetActive(num < 10);
		doubleDigitNumber.SetActive(num > 9 && num < 100);
		tripleDigitNumber.SetActive(num > 99);

		// The ones digit goes to all three layouts at once, since only the active one is visible.
		singleDigitDigit.mesh = tripleDigitDigit1.mesh = doubleDigitDigit1.mesh = numberMeshes[num % 10];

		num = num / 10;
		// After the division the tens and hundreds remain: 47 becomes 4, which fills the two-digit
		// tens slot; 347 becomes 34, giving tens 4 and hundreds 3.
		if (num < 10) {
			doubleDigitDigit2.mesh = numberMeshes[num];
		} else {
			tripleDigitDigit2.mesh = numberMeshes[num % 10];
			tripleDigitDigit3.mesh = numberMeshes[num / 10];
		}
	}

	public void ShowNumber(int num) {
		SetNumber(num);
		GetComponent<Animator>().SetTrigger(Const.Animator.show);
	}
}
