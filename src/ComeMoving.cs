// 米：落下タイプ（左・右・真ん中）の道筋で画面の上からパンチの届く所を通り、画面の下へ落ちて消える
public class ComeMoving : FallMoving {
}
