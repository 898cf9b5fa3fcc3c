/*
 * Registers itself as ShootingGame.Instance.controls, then adds the camera control component type
 * chosen by CameraControlSelector and keeps it.
 */
using System;
using UnityEngine;

public class ShootingControls : GPBehavior
{
	public CameraControl	cameraControl;

	// Unity lifecycle

	void Awake()
	{
		ShootingGame.Instance.controls = this;

		Type c = CameraControlSelector.Select();
		this.cameraControl = (CameraControl) gameObject.AddComponent(c);
	}
}
