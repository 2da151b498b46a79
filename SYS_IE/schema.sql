-- Database, user and tables of the prefix import (SYS_IE), as App.config names them.
CREATE DATABASE IF NOT EXISTS ie;
CREATE USER IF NOT EXISTS 'ie'@'localhost' IDENTIFIED BY 'ie';
GRANT ALL PRIVILEGES ON ie.* TO 'ie'@'localhost';
USE ie;

CREATE TABLE IF NOT EXISTS mt_prefix (
  var_id VARCHAR(20) NOT NULL PRIMARY KEY,
  var_desc VARCHAR(100),
  var_letter VARCHAR(20),
  int_length INT,
  int_lastid INT
);

CREATE TABLE IF NOT EXISTS mt_prefix_type (
  var_modid VARCHAR(20) NOT NULL,
  var_type VARCHAR(20) NOT NULL,
  var_id VARCHAR(20),
  PRIMARY KEY (var_modid, var_type)
);

DELIMITER //
CREATE OR REPLACE PROCEDURE AME_PRO_IMP_EXP_1(IN p_type VARCHAR(10), IN p_fn VARCHAR(50))
BEGIN
  IF p_type = 'P1' THEN
    SELECT var_id, var_desc, var_letter, int_length, int_lastid FROM mt_prefix;
    SELECT var_modid, var_type, var_id FROM mt_prefix_type;
  END IF;
END //
DELIMITER ;
