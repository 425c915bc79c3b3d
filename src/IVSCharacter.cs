/// <summary>
/// Contract for a versus-mode fighter: hero flag, score, fight preparation, attacks, death and
/// animation-speed control.
/// </summary>
public interface IVSCharacter{

    bool IsHero { get; set; }
    int Score { get; set; }

    void PrepareToFight();

    void PauseAnimationSpeed(bool value);

    void Attack(bool isCriticHit, bool _isFirstRoundAttack);

    void Death();

    void SetAnimationSpeed(float speed);

}
