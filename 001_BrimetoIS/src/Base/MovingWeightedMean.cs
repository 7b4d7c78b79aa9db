using System;

using Brimeto.Geodetic.Math;

namespace Brimeto.IS.Base
{
  /* ID: onTrak-PublicInterfaces-MovingWeightedMean-MovingWeightedMean-001
   * 
   * MovingWeightedMean represents a way to calculate weighted mean
   */
  public class MovingWeightedMean : System.ICloneable
  {
    // this is the main sum for inverted covariances
    private SymmetricMatrix m_sum_inv_cov;

    // this is the main sum for inverted covariances*observations
    private Vector m_sum_inv_cov_x;

    // this the main sum for (inverted covariances*(observations^t))*observations
    private double m_sum_x_inv_cov_x;

    // this is the number of all observations -currently it's only meaningful for internal use
    // but could be used to count the number of independent x vectors added
    private int m_nobs;

    // this is the (at time zero) first observation, see below for an explanation
    private Vector m_x0;

    // will be valid true unless invalid data is added to the moving weighted mean
    private bool m_valid = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="MovingWeightedMean"/> class.
    /// </summary>
    /// <param name="dim">The dim.</param>
    public MovingWeightedMean(int dim)
    {
      // Dimensions below one are rejected because the vectors and matrices need at least one
      // element.
      if (dim < 1)
        throw new ArgumentException();

      m_x0 = new Vector(dim);
      m_sum_inv_cov_x = new Vector(dim);
      m_sum_inv_cov = new SymmetricMatrix(dim);
      // All sums start at zero; m_x0 is set by the first Add.
      Init();
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-MovingWeightedMean-002

    /// <summary>
    /// Initializes a new instance of the <see cref="MovingWeightedMean"/> class.
    /// </summary>
    /// <param name="from">The original.</param>
    public MovingWeightedMean(MovingWeightedMean from)
    {
      // Every sum and the offset m_x0 are deep copied, so the copy and the source evolve
      // independently.
      Init(from);
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-MovingWeightedMean-003

    #region ICloneable Members

    public object Clone()
    {
      return new MovingWeightedMean(this);
    }
    #endregion

    #region initialization
    /// <summary>
    /// Initializes this class.
    /// </summary>
    void Init()
    {
      // The reset leaves m_x0 and m_valid unchanged; the next Add after this reset replaces m_x0.
      m_sum_inv_cov.SetAllElementsTo(0);
      m_sum_inv_cov_x.SetAllElementsTo(0);
      m_sum_x_inv_cov_x = 0;
      m_nobs = 0;
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-Init-001

    /// <summary>
    /// Initializes the specified class.
    /// </summary>
    /// <param name="from">From where to copy the values.</param>
    void Init(MovingWeightedMean from)
    {
      m_sum_inv_cov = (SymmetricMatrix)from.m_sum_inv_cov.Clone();
      m_sum_inv_cov_x = (Vector)from.m_sum_inv_cov_x.Clone();
      m_sum_x_inv_cov_x = from.m_sum_x_inv_cov_x;
      m_nobs = from.m_nobs;
      m_x0 = (Vector)from.m_x0.Clone();
      m_valid = from.m_valid;
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-Init-002
    #endregion

    /// <summary>
    /// Returns the number of observations added to this estimator
    /// </summary>
    /// <value>The obs.</value>
    public int Obs
    {
      get
      {
        // This counts scalar components and not vectors, since each Add raises it by Dim. Three
        // 2-D observations give 6.
        return m_nobs;
      }
    }

    /// <summary>
    /// The number of elements in the observation vector of this weighted mean estimator
    /// </summary>
    /// <value>The dim.</value>
    public int Dim
    {
      get
      {
        // The dimension is taken from m_x0, which always has the size fixed in the constructor.
        return m_x0.Dimension;
      }
    }
    /// <summary>
    /// Adds the specified observation to this estimator (double array version)
    /// 
    /// This method calculates the running sums needed for the weighted mean in the following way:
    /// <list type="number">
    /// <item>sum_for_all_obs(covariance(observations)^-1 =: sum_inv_cov</item>
    /// <item>sum_for_all_obs(covariance(observations)^-1*observations) =: sum_inv_cov_x</item>
    /// <item>sum_for_all_obs((observations^t)*inv(covariance*(observations)*observations =: sum_x_inv_cov_x</item>
    /// <item>n =: Obs</item>
    /// </list>
    /// 
    /// Note that whenever you submit observations that may come from the same process in large amounts compared to
    /// other observations, you should consider calculating and adding the smaller weighted means for each of these
    /// observations instead of calculating the weighted mean of all observations for obvious reasons.
    /// </summary>
    /// <param name="observation">The observation vector.</param>
    /// <param name="covarianceOfObservation">The covariance of observation.</param>
    /// <returns>true if this and future calculations may produce a valid result</returns>
    public bool Add(double[] observation, SymmetricMatrix covarianceOfObservation)
    {
      return Add(new Vector(observation), covarianceOfObservation);
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-Add-001

    /// <summary>
    /// Adds the specified observation to this estimator (Vector version)
    /// 
    /// This method calculates the running sums needed for the weighted mean in the following way:
    /// <list type="number">
    /// <item>sum_for_all_obs(covariance(observations)^-1 =: sum_inv_cov</item>
    /// <item>sum_for_all_obs(covariance(observations)^-1*observations) =: sum_inv_cov_x</item>
    /// <item>sum_for_all_obs((observations^t)*inv(covariance*(observations)*observations =: sum_x_inv_cov_x</item>
    /// <item>n =: Obs</item>
    /// </list>
    /// 
    /// Note that whenever you submit observations that may come from the same process in large amounts compared to
    /// other observations, you should consider calculating and adding the smaller weighted means for each of these
    /// observations instead of calculating the weighted mean of all observations for obvious reasons.
    /// </summary>
    /// <param name="obs">The observation vector.</param>
    /// <param name="covarianceOfObservation">The covariance of the observation.</param>
    /// <returns>true if this and future calculations may produce a valid result</returns>
    public bool Add(Vector obs, SymmetricMatrix covarianceOfObservation)
    {
      // Once invalid, the estimator ignores every further Add and stays invalid until it is
      // rebuilt.
      if (!m_valid)
        return false;
      if (obs.Dimension != Dim || covarianceOfObservation.Dimension != Dim)
        throw new ArgumentException();

      // The first observation becomes the reference point, and every later observation is summed
      // as a difference from it. Keeping the values small this way limits cancellation in the
      // quadratic sum.
      if (m_nobs == 0)
        m_x0 = (Vector)obs.Clone();

      SymmetricMatrix inverse_covariance_of_observation;

      // A covariance that is not positive definite invalidates the whole estimator, not only this
      // observation.
      if (!covarianceOfObservation.InversePositiveDefinite(out inverse_covariance_of_observation))
      {
        m_valid = false;
        return false;
      }

      m_sum_inv_cov += inverse_covariance_of_observation;

      // All three sums use obs - x0, so x0 must stay fixed while m_nobs is non-zero.
      Vector diff_x = obs - m_x0;
      Vector tmp_inv_cov_diff_x = inverse_covariance_of_observation * diff_x;
      m_sum_inv_cov_x += tmp_inv_cov_diff_x;

      m_sum_x_inv_cov_x += diff_x * tmp_inv_cov_diff_x;

      // Each observation counts as Dim scalar values.
      m_nobs += Dim;
      return true;
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-Add-002

    /// <summary>
    /// Adds the specified s to this estimator (weighted means version)
    /// 
    /// This method can be used to efficiently increase the number of observations in very high volume weighted means calculations. 
    /// While initial observations need to be added by explicit calculations and comparisons of individual observation vectors,
    /// estimators that were calculated from a significantly large number of observations (and exhibit a high but steady
    /// "mass inflow" of new observations) can be increased by directly adding their internal estimator representation.
    /// 
    /// Technically, this method adds a weighted means instance by adding its internal sum representation as follows:
    /// <list type="number">
    /// <item>sum_for_all_objects_summed(covariance(observations)^-1 =: sum_inv_cov</item>
    /// <item>sum_for_all_objects_summed(covariance(observations)^-1*observations) =: sum_inv_cov_x</item>
    /// <item>sum_for_all_objects_summed((observations^t)*inv(covariance*(observations)*observations =: sum_x_inv_cov_x</item>
    /// <item>n =: Obs</item>
    /// </list>  
    /// </summary>
    /// <param name="s">An instance of a weighted mean estimator.</param>
    /// <returns>true if this is a valid object</returns>
    /// <exception cref="System.ArgumentException">When this object and object supplied are not of the same dimension.</exception>
    public bool Add(MovingWeightedMean s)
    {
      // If either estimator is invalid, nothing is merged and false is returned.
      if (!m_valid || !s.m_valid)
        return false;

      if (Dim != s.Dim)
        throw new ArgumentException("Dimensions in WeightedMeans dont match");

      // An empty estimator simply takes over the other one's state, including its reference point
      // x0.
      if (m_nobs == 0)
      {
        Init(s);
        return true;
      }
      if (s.m_nobs != 0)
      {
        // The other estimator's sums are relative to its own x0, so they are shifted to this x0 by
        // adding its inverse covariance times the offset.
        Vector diff_x = s.m_x0 - m_x0;
        Vector s_inv_cov_diff_x = s.m_sum_inv_cov * diff_x;
        m_sum_inv_cov_x += s.m_sum_inv_cov_x + s_inv_cov_diff_x;
        double s_inv_cov_diff_diff = s_inv_cov_diff_x * diff_x;
        double s_inv_cov_x_diff = s.m_sum_inv_cov_x * diff_x;
        m_sum_x_inv_cov_x += s.m_sum_x_inv_cov_x + 2 * s_inv_cov_x_diff + s_inv_cov_diff_diff;
        m_sum_inv_cov += s.m_sum_inv_cov;
        m_nobs += s.m_nobs;
      }
      return true;
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-Add-003

    /// <summary>
    /// Subs the specified observation from this estimator.
    /// </summary>
    /// <param name="observation">The observation.</param>
    /// <param name="covarianceOfObservation">The covariance of the observation.</param>
    /// <returns>true if an internal result was produced</returns>
    public bool Sub(double[] observation, SymmetricMatrix covarianceOfObservation)
    {
      return Sub(new Vector(observation), covarianceOfObservation);
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-Sub-001

    /// <summary>
    /// Subs the specified observation from this estimator.
    /// </summary>
    /// <param name="observation">The observation.</param>
    /// <param name="covarianceOfObservation">The covariance of the observation.</param>
    /// <returns>true if an internal result was produced</returns>
    /// <exception cref="System.ArgumentException">When the dimensions of the observation or covariance do not match the dimension of this weighted mean estimator</exception>
    public bool Sub(Vector observation, SymmetricMatrix covarianceOfObservation)
    {
      // Sub must reverse an earlier Add with the same observation and covariance, or the sums stop
      // describing any real set.
      if (!m_valid)
        return false;

      if (observation.Dimension != Dim || covarianceOfObservation.Dimension != Dim)
        throw new ArgumentException();

      SymmetricMatrix inverse_covariance_of_observation;

      if (!covarianceOfObservation.InversePositiveDefinite(out inverse_covariance_of_observation))
      {
        m_valid = false;
        return false;
      }

      // The same inverse is subtracted that Add had added, relative to the same x0.
      m_sum_inv_cov -= inverse_covariance_of_observation;

      Vector diff_x = observation - m_x0;
      Vector inv_cov_diff_x = inverse_covariance_of_observation * diff_x;
      m_sum_inv_cov_x -= inv_cov_diff_x;

      m_sum_x_inv_cov_x -= diff_x * inv_cov_diff_x;

      // When the count returns to zero the sums are reset, so that the next Add chooses a new x0.
      m_nobs -= Dim;
      if (m_nobs == 0)
        Init();
      return true;
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-Sub-002

    // Mean and variance (based on the calculations here: http://groups.csail.mit.edu/graphics/classes/6.837/F03/papers/appendix.pdf):
    // if sum_inv_cov==0: (parameterV and T sum_x_inv_cov_x>1e200) result invalid (all points added are identos)
    // already valid: 
    //  cov_wm=inv(sum_inv_cov);  : OK, if invalid (==all points where identios) : assume SSE(E[x])=0, nobs=nobs-dim
    //  m_wm=cov_wm*sum_inv_cov_x: OK, if invalid                                : assume SSE(E[x])=0, nobs=nobs-dim
    //  sum_x_nab_mu= sum_x_inv_cov_x-m_wm*sum_inv_cov_x


    /// <summary>
    /// Calculates the weigthed mean and its cov. matrix
    /// </summary>
    /// <param name="weightedMean">The weighted mean.</param>
    /// <param name="covarianceOfWeightedMean">The covariance of weighted mean.</param>
    /// <param name="allObservationsWereIdentical">if set to <c>true</c> [all observations were identical].</param>
    /// <returns>true if the calculation produced a result</returns>
    public bool CalculateMean(out Vector weightedMean, out SymmetricMatrix covarianceOfWeightedMean, out bool allObservationsWereIdentical)
    {
      // All outputs are set first, so callers receive null results whenever false is returned.
      weightedMean = null;
      covarianceOfWeightedMean = null;
      allObservationsWereIdentical = false;
      if (!m_valid)
        return false;

      if (m_nobs == 0)
        return false;

      // The inverse of the summed inverse covariances is the covariance of the mean.
      if (!m_sum_inv_cov.InversePositiveDefinite(out covarianceOfWeightedMean))
        return false;

      // This mean is still relative to x0; x0 is added back at the end.
      weightedMean = covarianceOfWeightedMean * m_sum_inv_cov_x;

      // This is the weighted sum of squared residuals about the mean.
      double sum_x_nab_mu = m_sum_x_inv_cov_x - weightedMean * m_sum_inv_cov_x;
      double dummy;
      // A residual is only meaningful when there are more scalar values than unknowns.
      if (m_nobs > Dim)
      {
        // A residual this close to zero is taken to mean that every observation was identical.
        if (sum_x_nab_mu < 1e-200)
          allObservationsWereIdentical = true;
        dummy = sum_x_nab_mu / (m_nobs - Dim);
      }

      // This shifts the mean back from x0 coordinates to absolute values.
      for (int i = 0; i < Dim; i++)
        weightedMean[i] += m_x0[i];

      return true;
    }
    // ID: onTrak-PublicInterfaces-MovingWeightedMean-CalculateMean-001
  }
}
