using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Компонент для нанесения урона триггерами
/// </summary>
public class OnTriggerDamageDeal : MonoBehaviour {
    /// <summary>
    /// Обработчик, которому пишется получение урона
    /// </summary>
    public GameObject dealerHadler;

    /// <summary>
    /// Сколько целей можно найти за раз
    /// </summary>
    public Collider2D[] TriggerList = new Collider2D[6];

    /// <summary>
    /// Какие цели можно сканировать (т.е. от каких объектов мы можем браться урон)
    /// </summary>
    public LayerMask triggerMask;

    /// <summary>
    /// Сам коллайдер
    /// </summary>
    Collider2D selfCollider;

    /// <summary>
    /// Радиус урона
    /// </summary>
    float radius = 1f;

    /// <summary>
    /// Сколько нашли объектов
    /// </summary>
    int result;

    /// <summary>
    /// Точка установки триггера
    /// </summary>
    Vector2 pointA;

    /// <summary>
    /// Событие начало, ищем коллайдеры
    /// </summary>
    private void OnEnable() {
        // A Collider2D is required on this same GameObject. Its bounds define the scan area.
        selfCollider = GetComponent<Collider2D>();
        // StopAllCoroutines in OnDisable ends this loop, so each enable runs exactly one scan
        // loop.
        StartCoroutine("DealDamage");
    }

    /// <summary>
    /// Событие конец, перестаем работать
    /// </summary>
    private void OnDisable() {
        StopAllCoroutines();
    }

    /// <summary>
    /// Сама корутина для получения списка и нанесение ущерба
    /// </summary>
    /// <returns></returns>
    IEnumerator DealDamage() {
        while (true) {
            

            pointA = new Vector2(selfCollider.bounds.center.x, selfCollider.bounds.center.y);

            // The radius is the half-width of the bounds, so a collider 2 units wide scans a
            // circle of radius 1.
            radius = selfCollider.bounds.extents.x;
            // At most TriggerList.Length hits (6 by default) are stored. Extra colliders in range
            // are ignored for that scan.
            result = Physics2D.OverlapCircleNonAlloc(pointA, radius, TriggerList, triggerMask);
            for (var i = 0; i < result; i++) {
                // Hits parented to the dealer itself are skipped. Every hit is expected to have a
                // parent transform.
                if (TriggerList[i].gameObject.transform.parent.gameObject != dealerHadler) {
                    // The Collider2D is passed along. If no receiver method exists, nothing
                    // happens.
                    dealerHadler.SendMessage("OnTriggerDamageHandler", TriggerList[i], SendMessageOptions.DontRequireReceiver);
                }
           
            }

            // The area is scanned five times per second.
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Рисуем гидзу по радиусу наших умений(пока только окружность)
    /// </summary>
    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        if (selfCollider == null) {
            return;
        }

        Gizmos.DrawSphere(selfCollider.bounds.center, radius);
    }
}
