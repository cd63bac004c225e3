// 海苔：落下タイプの道筋で画面の上からパンチの届く所を通り、画面の下へ落ちて消える
public class NoriMoving : FallMoving {

	// 左から(0～2)か右から(3～5)か
	protected override float StartX () {
		// 0 to 2 give -2.5, -1.8, -1.1; 3 to 5 give 1.1, 1.8, 2.5.
		return fallType < 3 ? -2.5f + fallType * 0.7f : 1.1f + (fallType - 3) * 0.7f;
	}
}
