-- The production log database that ObsaTia.Logging.Log.appendLog writes to, and its user.
-- Load it with: mariadb -u root < ObsaTia/sql/log.sql
CREATE DATABASE IF NOT EXISTS production_log;
USE production_log;

CREATE TABLE IF NOT EXISTS run (
    date DATE,
    batch INT,
    customer_name VARCHAR(255),
    po_number VARCHAR(255),
    flash_only VARCHAR(16),
    program_only VARCHAR(16),
    elapsed_time VARCHAR(32),
    flashing_system VARCHAR(32),
    start_time DATETIME,
    model_number VARCHAR(32),
    type VARCHAR(32),
    firmware_file VARCHAR(255),
    parameters_file VARCHAR(255),
    comments TEXT
);

CREATE TABLE IF NOT EXISTS motor (
    uid INT AUTO_INCREMENT PRIMARY KEY,
    date DATE,
    batch INT,
    serial VARCHAR(64),
    status VARCHAR(16)
);

CREATE TABLE IF NOT EXISTS verification_data (
    uid INT,
    communication_log TEXT,
    verified_parameters TEXT,
    failed_parameters TEXT
);

-- The user and password that appendLog's connection string names.
CREATE USER IF NOT EXISTS 'log'@'localhost' IDENTIFIED BY 'YOUR_PASSWORD';
CREATE USER IF NOT EXISTS 'log'@'127.0.0.1' IDENTIFIED BY 'YOUR_PASSWORD';
GRANT SELECT, INSERT ON production_log.* TO 'log'@'localhost';
GRANT SELECT, INSERT ON production_log.* TO 'log'@'127.0.0.1';
