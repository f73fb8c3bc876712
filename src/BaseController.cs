using UnityEngine;

/// <summary>
/// Ties a model to its view; the constructor puts the spawn point on the model, so the model must
/// not be null.
/// </summary>
public abstract class BaseController<M, V> where M : BaseModel where V : BaseView
{
    public V m_view;
    public M m_model;

    public abstract void Update(float dt);

    public BaseController(M model, V view, Transform spawnPoint)
    {
        m_model = model;
        m_view = view;
        m_model.SpawnPoint = spawnPoint;
    }

    public virtual Vector3 GetWorldPosition()
    {
        // Reads the spawn point's live position, so moving that Transform moves the result; it
        // throws if the spawn point was null.
        return m_model.SpawnPoint.position;
    }
}
