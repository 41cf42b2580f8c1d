/*
 * Describes one cash or gold feedback burst. It holds a start position, an amount, spread, speed,
 * a limit flag with its amount, the delay between deploys and a curve offset, plus callbacks for
 * deploy, travel and arrival. Each setter returns the same instance, so a caller can chain the
 * setters and then hand the object to the code that reads the getters and runs the effect.
 */
using System;
using UnityEngine;

public class FeedBackInfo
{
    #region Public Vars
    public enum FeedBackType
    {
        None,
        Cash,
        Gold
    }

    #endregion

    #region Private Vars

    Vector3 startPosition = Vector3.zero;

    private FeedBackType type;
    private ulong amount;
    /// <summary>
    /// These defaults hold unless a setter replaces them: spread 30, speed 150 and 0.005 between
    /// deploys.
    /// </summary>
    private int spread = 30;
    private int speed = 150;
    private bool limitFeedback;
    private int limitAmount;
    private float timeBetweenDeploy = 0.005f;

    /// <summary>
    /// This sign multiplies curveOffsetX. It starts at -1 (left) and is changed only by
    /// setCurveLeft and setCurveRight.
    /// </summary>
    private int curveDirection = -1;
    private int curveOffsetX = 200;
    /// <summary>
    /// Unlike X, the Y offset has no direction sign and defaults to 0.
    /// </summary>
    private int curveOffsetY;

    private Action _OnDeploy;
    private Action<GameObject> _OnTravel;
    private Action<FeedBackObject> _OnArrive;

    #endregion

    #region Getters

    public Vector3 StartPosition { get { return startPosition; } }
    public FeedBackType Type { get { return type; } }
    public ulong Amount { get { return amount; } }
    public int Spread { get { return spread; } }
    public int Speed { get { return speed; } }
    public bool LimitFeedback { get { return limitFeedback; } }
    public int LimitAmount { get { return limitAmount; } }
    public float TimeBetweenDeploy { get { return timeBetweenDeploy; } }

    /// <summary>
    /// Example: with the defaults, 200 * -1 gives -200, and after setCurveRight it gives 200. A
    /// negative offset passed to setCurveOffsetX flips the result again.
    /// </summary>
    public int CurveOffsetX { get { return curveOffsetX * curveDirection; } }
    public int CurveOffsetY { get { return curveOffsetY; } }

    #endregion

    #region Setter Methods

    public FeedBackInfo setStartPosition(Vector3 _startPosition)
    {
        startPosition = _startPosition;
        return this;
    }

    public FeedBackInfo setType(FeedBackType _type)
    {
        type = _type;
        return this;
    }

    public FeedBackInfo setAmount(ulong _amount)
    {
        amount = _amount;
        return this;
    }

    public FeedBackInfo setSpread(int _spread)
    {
        this.spread = _spread;
        return this;
    }

    public FeedBackInfo setSpeed(int _speed)
    {
        this.speed = _speed;
        return this;
    }

    public FeedBackInfo setLimitFeedback(bool _limitFeedback)
    {
        limitFeedback = _limitFeedback;
        return this;
    }

    public FeedBackInfo setLimitAmount(int _limitAmount)
    {
        limitAmount = _limitAmount;
        return this;
    }

    public FeedBackInfo setTimeBetweenDeploy(float _timeBetweenDeploy)
    {
        timeBetweenDeploy = _timeBetweenDeploy;
        return this;
    }

    public FeedBackInfo setCurveLeft()
    {
        curveDirection = -1;
        return this;
    }

    public FeedBackInfo setCurveRight()
    {
        curveDirection = 1;
        return this;
    }

    public FeedBackInfo setCurveOffsetX(int _curveOffsetX)
    {
        this.curveOffsetX = _curveOffsetX;
        return this;
    }

    public FeedBackInfo setCurveOffsetY(int _curveOffsetY)
    {
        this.curveOffsetY = _curveOffsetY;
        return this;
    }

    /// <summary>
    /// Each of these stays null until a callback is added, so callers must null-check before
    /// invoking.
    /// </summary>
    public Action OnDeploy { get { return _OnDeploy; } }
    public Action<GameObject> OnTravel { get { return _OnTravel; } }
    public Action<FeedBackObject> OnArrive { get { return _OnArrive; } }

    /// <summary>
    /// The add methods combine callbacks with +=, so adding twice runs both, or the same one twice.
    /// This class has no method that removes a callback.
    /// </summary>
    public FeedBackInfo addOnDeployCallback(Action callback)
    {
        this._OnDeploy += callback;
        return this;
    }

    public FeedBackInfo addOnTravelCallback(Action<GameObject> callback)
    {
        this._OnTravel += callback;
        return this;
    }

    public FeedBackInfo addOnArriveCallback(Action<FeedBackObject> callback)
    {
        this._OnArrive += callback;
        return this;
    }

    #endregion
}
