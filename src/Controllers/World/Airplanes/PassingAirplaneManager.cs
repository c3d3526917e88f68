/*
 * Flies the airplane once over the island for each ActivateAirplane call and drops one air drop
 * box. The plane moves along this object's forward axis, from half of FlightDistance behind it to
 * half in front, at Speed units per second. The box is made when it passes the centre, and the
 * plane hides at the far end. Init must run first, or Update does nothing.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    /// <summary>
    /// Sends the airplane over the island to drop an air drop of the given type. The plane flies
    /// along this object's forward at FlightHeight and drops the box of the type above it.
    /// </summary>
    public class PassingAirplaneManager : MonoBehaviour
    {
        public GameObject Airplane;
        public List<string> AirdropBoxes;
        public float FlightDistance = 1000f;
        public float FlightHeight = 150f;
        public float Speed = 80f;

        private GameManager _gameManager;
        private string _airdropBox;
        private float _flightTime;
        private bool _dropped;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            Airplane.SetActive(false);
        }

        public void ActivateAirplane(int airdropType)
        {
            // airdropType is an index into AirdropBoxes; a value out of range throws
            // ArgumentOutOfRangeException.
            _airdropBox = AirdropBoxes[airdropType];
            _flightTime = 0f;
            // Resetting the timer and the drop flag lets a new call restart a flight, even one in
            // progress.
            _dropped = false;
            Airplane.SetActive(true);
        }

        private void Update()
        {
            // Before Init, or while the plane is hidden, the plane is not moved.
            if (_gameManager == null || !Airplane.activeSelf)
            {
                return;
            }
            _flightTime += Time.deltaTime;
            // Example with the defaults: it starts 500 units behind, reaches the centre after
            // 500/80 = 6.25 s and passes the far end after 12.5 s.
            var distance = _flightTime * Speed - FlightDistance / 2f;
            Airplane.transform.position = transform.position + transform.forward * distance + Vector3.up * FlightHeight;
            Airplane.transform.rotation = transform.rotation;
            // The flag makes the drop happen once, on the first frame at or past the centre.
            if (!_dropped && distance >= 0f)
            {
                _dropped = true;
                // The box has no parent; it starts at the plane's current position.
                var box = GameResourcesManager.InstantiateFromReference(_airdropBox);
                box.transform.position = Airplane.transform.position;
                box.GetComponent<InventoryBox>().Init(_gameManager);
            }
            // Once hidden, the plane is ignored by Update until it is activated again.
            if (distance > FlightDistance / 2f)
            {
                Airplane.SetActive(false);
            }
        }
    }
}
